/*
 * Picks the normal sprite numbered by iSubNum, forced to 8 when lit, and tints the light sprite
 * from ColorManager every frame.
 */
using UnityEngine;

public class KPIcon : MonoBehaviour
{
	public UISprite UILight;
	public UISprite UINormal;

	public void Setup(bool iIsActive, bool iIsLight, int iSubNum) {
		UILight.enabled = iIsLight;

		int subNum = iSubNum;
		if ( iIsLight ) {
			subNum = 8;
		}
		UINormal.spriteName = string.Format("ステ_ケムリ_{0}", subNum);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( ColorManager.Inst == null ) { return; }
		UILight.color = ColorManager.Inst.GetLightColor();
	}
}
