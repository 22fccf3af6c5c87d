using UnityEngine;
//[ExecuteInEditMode]アトリビュートは、エディタ上でスクリプトを実行させます。
//主にアニメーション中に、ターンテーブル園s史Ｙ処理を
//プレビューとして確認する場合などに使用されます。
//デフォルトでは、スクリプトはプレイ時にしか実行されません。
//The [ExecuteInEditMode] attribute causes scripts to execute in the editor.
//It is most commonly used to preview updating engine values in animation settings.
//By default, scripts don’t execute when you are designing your game.

namespace UnityChan
{
    // ゲームの初期シーン、Splash Scene
    // “Splash Scene” is the first scene of our game
    [ExecuteInEditMode]
	public class SplashScreen : MonoBehaviour
	{

		/// <summary>
		/// Because of ExecuteInEditMode, any Unity message added to this class also runs in the
		/// editor, not only in play mode.
		/// </summary>
		private void NextLevel ()
		{
		
		}
	}
}
