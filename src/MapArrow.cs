using UnityEngine;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {
	RectTransform _arrowRect = null;
	
	/**
	 * The arrow image's rect transform component.
	 */
	public RectTransform ArrowRect {
		get { 
			if (!_arrowRect){ // If arrow's rect transform has not been set
				_arrowRect = GetComponent<RectTransform>(); // Get ittransform
				// Without a RectTransform the getter logs an error and returns null, and rotate
				// then throws.
				if (!_arrowRect) // If it has not been found
					Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image."); ;
			}
			
			return _arrowRect;
		}
	}
	
	/**
	 * Set the quaternion applied to the arrow rect transform.
	 */
	public void rotate (Quaternion quat) {
		// Sets world rotation, so the parent's rotation is replaced rather than added to.
		this.ArrowRect.rotation = quat;
	}
}
