/*
 * Plays an entry sequence. Every skinned mesh under the parent is hidden for the first frame. The
 * meshes are then shown again while sound, a scaled around effect with an aura parented to it, a
 * birth effect and a color fader start. After 60 frames the around effect is destroyed and
 * MatOriginal is put back on every mesh. End performs the same restoration so that an interrupted
 * entry leaves the model visible and correctly textured.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionRitsuEntry : IActionBase
{
	public AnimationClip AnimClip;
	public Material MatOriginal;
	
	SkinnedMeshRenderer[] m_renderers; 
	
	public float EffectTime = 2;
	GameObject m_around;
	
	void Start ()
	{}
	
	public override IEnumerator Action(GameObject iObject)
	{
		// Stored in a field so that End works on the same renderers that Action hides and
		// re-materials.
		m_renderers = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		mAnimation = iObject.GetComponent<Animation>();
		mAnimation.Play(AnimClip.name);
		
		Transform t = iObject.transform;
		Transform tHips = transform.parent.Find("Armature/base/hips");
		
		// Hiding every skinned mesh for one frame keeps the model invisible until the entry
		// effects appear.
		foreach(SkinnedMeshRenderer render in m_renderers)
		{
			render.enabled = false;
		}
		
		yield return new WaitForSeconds(FrameToTime(1));
		
		foreach(SkinnedMeshRenderer render in m_renderers)
		{
			render.enabled = true;
		}
		
		SoundPlayer.instance.playSE("se_rtu_entry",3);
		m_around = EffectManager.Create("Effect/Ritsu/RitsuAround",t.position);
		m_around.transform.localScale *= 2;
		
		GameObject go_aura = EffectManager.Create("Effect/Ritsu/RitsuAura",tHips.position);
		// Parenting the aura under m_around means destroying m_around also removes the aura.
		go_aura.transform.parent = m_around.transform;
		
		EffectManager.Create("Effect/Ritsu/BirthRitsu",t.position);
		
		GameObject fader = EffectManager.Create(EffectManager.EffectType.EffectEnemyABColorChanger,transform.position);
		EffectEnemyABColorChanger changer = fader.GetComponent<EffectEnemyABColorChanger>();
		fader.transform.parent = transform.parent;
		changer.LifeTime = EffectTime;
		// The fader draws its texture from MatOriginal, the same material that is reapplied when
		// the entry finishes.
		changer.Tex = MatOriginal.mainTexture;
		changer.StartColor = new Color(0.1f,0.2f,0.2f,0);
		changer.TopColor = new Color(0.5f,0.6f,0.6f,0.25f);
		changer.EndColor = new Color(0.75f,0.75f,0.75f,0.5f);
		
		yield return new WaitForSeconds(FrameToTime(60));
		
		Destroy(m_around);
		
		foreach(SkinnedMeshRenderer render in m_renderers)
		{
			render.material = MatOriginal;
		}
		
		EffectManager.Create("Effect/Common/Spread",tHips.position);
		
		IsPlaying = false;
	}
	
	/// <summary>
	/// Undoes everything Action may leave behind — the around effect, the material and renderer
	/// visibility — and then calls the base End.
	/// </summary>
	public override void End()
	{
		Destroy(m_around);
		
		foreach(SkinnedMeshRenderer render in m_renderers)
		{
			render.material = MatOriginal;
		}
		
		foreach(SkinnedMeshRenderer render in m_renderers)
		{
			render.enabled = true;
		}
		
		base.End();
	}
}
