using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour {
	RectTransform _innerMapRect = null;
	
	/**
	 * Get the inner map rect transform component.
	 */
	public RectTransform InnerMapRect {
		get { 
			if (!_innerMapRect) // If map rect transform has not been set
				_innerMapRect = GetComponent<RectTransform>(); // Get map rect transform
			
			return _innerMapRect;
		}
	}
	
	/**
	 * Calculate the map's world space radius, using its rect transform.
	 */
	public float getMapRadius () {
		// With a centred pivot the first corner is at minus half width and height, so a 200 by 150
		// rect gives radius 75.
		Vector3[] corners = new Vector3[4];
		InnerMapRect.GetLocalCorners(corners); // Populate corners array
		
		// We take the smaller value for radius to avoid having arrows
		// outside the map's border.
		
		float radius;
		
		if (Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y))
			radius = Mathf.Abs(corners[0].x);
		else
			radius = Mathf.Abs(corners[0].y);
		
		return radius;
	}
	
}
