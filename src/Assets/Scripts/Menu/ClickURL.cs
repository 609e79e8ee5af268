using UnityEngine;

public class ClickURL : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		// The link chosen is the one under the most recent touch or click position.
		string url = label.GetUrlAtPosition(UICamera.lastTouchPosition);
		Debug.Log("Clicked on: " + url);
		Application.OpenURL(url);
	}
}
