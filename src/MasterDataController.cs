/*
 * While enabled, counts each cub added through CubSystem in RpgData.TotalCubsRised.
 */
using UnityEngine;

public class MasterDataController : MonoBehaviour {
	
	void OnEnable(){
		CubSystem.OnCubAdded += AddCub;
	}

	void OnDisable(){
		CubSystem.OnCubAdded -= AddCub;
	}

	void AddCub(CubData data){
		RpgData.TotalCubsRised++;
	}
}
