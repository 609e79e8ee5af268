/*
 * Shows the light sprite filled to iAmount, or hides it.
 */
using UnityEngine;

public class HPIcon : MonoBehaviour
{
	public UISprite UILight;
	public UISprite UINormal;

	public void Setup(bool iIsLight, float iAmount) {
		UILight.enabled = iIsLight;
		UILight.fillAmount = iAmount;
	}
}
