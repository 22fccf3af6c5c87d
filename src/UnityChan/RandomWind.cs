using UnityEngine;

namespace UnityChan
{
	// スプリングボーンサンプル用スクリプト
	//「RandomWind.cs」クラスは、SpringManagerが揺らす方向を変えるための物理演算パラメーター計算を実施します。
	// Sample script for spring bone
	// "RandomWind.cs" class carries out physics calculation parameter for changing the rocking direction by SpringManager.cs.

	public class RandomWind : MonoBehaviour
	{
		public bool isWindActive = true;

		private SpringBone[] springBones;

		// Use this for initialization
		void Start ()
		{
			// The bone array is read once, so bones added to the SpringManager later get no wind.
			springBones = GetComponent<SpringManager>().springBones;
		}
	
		// Update is called once per frame
		void Update ()
		{
			// Reset each frame so turning the toggle off also clears the force on every bone.
			Vector3 windDirection = Vector3.zero;	//変数windDirection = Vector3(0, 0, 0)
												//	Variable windDirection = Vector3 (0, 0, 0)
			if(isWindActive){
				// PerlinNoise stays roughly within 0..1, so x drifts smoothly within about
				// 0..0.005 over time.
				windDirection = new Vector3(Mathf.PerlinNoise(Time.time, 0) *0.005f, 0, 0);
							//変数windDirection = ノイズ値 * 0.005
													// 	Variable windDirection = noise value * 0.005
			}

			for (int i = 0; i < springBones.Length; i++){	//i から SpringBone の数で回す
				springBones[i].springForce = windDirection;	//SpringBone の springForce = windDirection	
												// 	We decide springForce as windDirection.
			}
		}
				
		void OnGUI(){
			Rect rect = new Rect(10, Screen.height-40, 400, 30);
			// GUI.Toggle = 黒四角 + テキスト。 
			// GUI.Toggle = black square + text
			isWindActive = GUI.Toggle(rect, isWindActive, "Random Wind");
		}
	}
}
