using UnityEngine;

namespace UnityChan
{
	// スプリングボーン制御用コライダサンプルスクリプト
	//「SpringBoneCollider.cs」クラスは、ルートから指先までのボーン（topボーン）を動的に制御します。
	// Sample script for collider controlling spring bone
	// "SpringBoneCollider.cs" class controls dynamically the bones (top bone) from root to finger tip.
	public class SpringCollider : MonoBehaviour 
	{
		public float radius = 0.5f;	//float型の変数radius = 0.5

		//ギズモを書くための関数
		//選択されたゲームオブジェクトの表示方法を変更する際に使用し得る。
		void OnDrawGizmosSelected()
		{
		Gizmos.color = Color.green;	//色は緑色
		// Drawn only while selected. The radius is in world units and ignores the object's scale.
		Gizmos.DrawWireSphere(transform.position, radius);
						//ゲームオブジェクトの位置、半径をワイヤーframのみ
						// Only whether game object or generation is wire frame
		}
	
	}
}
