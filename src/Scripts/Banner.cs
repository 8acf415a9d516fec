using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Both methods are empty, so this component has no effect.
/// </summary>
public class BannerAD : MonoBehaviour
{
	void Start()
    {
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
