// Stand-in for the ad service, which is not rebuilt here: it shows no ad, it only says that one is shown.
using UnityEngine;

public class AdsController : MonoBehaviour {

	public virtual void AdmobInterShow () {
		Debug.Log("Interstitial ad shown");
	}
}
