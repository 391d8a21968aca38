/*
 * Starts an Android payment by calling PayFor on the current Unity activity, keeps the callback,
 * and runs it when OnPayed gets a message whose first '|' field is 1.
 */
using UnityEngine;

public class Bmob : MonoBehaviour {

	public static Bmob Instance;
	EventDelegate.Callback CallBack;

	void Start () {
		Instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public void BuyConsumable ( EventDelegate.Callback callback, string name, string desc, float price ) {
		CallBack = callback;
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
		jo.Call( "PayFor", true, name, desc, price );
	}

	/// <summary>
	/// The stored callback is cleared after every reply, including a null one, so a later reply
	/// cannot run it again.
	/// </summary>
	public void OnPayed ( string msg ) {
		if ( msg != null ) {
			var items = msg.Split( '|' );
			int s = int.Parse( items[0] );
			if ( s == 1 ) {
				CallBack();
			}
		}
		CallBack = null;
	}
}
