using GoogleMobileAds.Api;
using UnityEngine;

public class Admob : MonoBehaviour
{
    private BannerView bannerView;

    /// <summary>
    /// Only the first Admob to wake survives scene loads; later copies are destroyed at once, so a
    /// single banner exists.
    /// </summary>
    static bool instance = false;
	void Awake(){
        if (instance == false)
        {
            instance = true;
            DontDestroyOnLoad(this.gameObject);
        } else
        {
            DestroyImmediate(this.gameObject);
        }
	}
    // Start is called before the first frame update
    void Start()
    {
        // Use this for initialization
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        this.bannerView.LoadAd(request);
    }

    /// <summary>
    /// Call only after Start has created bannerView.
    /// </summary>
    public void showBanner(bool isShow)
    {
        if (isShow)
        {
            bannerView.Show();
        } else
        {
            bannerView.Hide();
        }
    }
}
