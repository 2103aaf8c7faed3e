using UnityEngine;

public class iPadListScale : MonoBehaviour{
	private UIPanel panel;
	public UISprite scrollBar;

	void Start() {
		panel = GetComponent<UIPanel>();

		if (Application.isEditor)
			return;
			
	#if UNITY_IPHONE
		
		if(iPhone.generation == iPhoneGeneration.iPad1Gen || iPhone.generation == iPhoneGeneration.iPad2Gen || iPhone.generation == iPhoneGeneration.iPad3Gen || iPhone.generation == iPhoneGeneration.iPad4Gen || iPhone.generation == iPhoneGeneration.iPadMini1Gen || iPhone.generation == iPhoneGeneration.iPadMini2Gen)  {
			Scale();
		}
		
		#endif
		
	}

    void Scale() {
		// Preserve the panel anchors
        Vector3 anchor = transform.localPosition;
        panel.SetRect(0, 0, 800, 1400);
        transform.localPosition = anchor; // Restore the panel anchors

        // Add 125px to the scroll bar height on each end
        Vector3 scrollPos = new Vector3(scrollBar.transform.localPosition.x, scrollBar.transform.localPosition.y-125, scrollBar.transform.localPosition.z);
        scrollBar.height = scrollBar.height + 250;
        scrollBar.transform.localPosition = scrollPos;
    }
}
