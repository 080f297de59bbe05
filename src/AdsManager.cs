/*
 * Keeps one ad component alive across scene loads and drives three bottom banners, one each for
 * the menu, pause and cup screens. Awake makes the first instance the shared one. Start creates
 * the three views. Each Show call throws its view away and builds and loads a new one, while each
 * Hide call only hides the current view.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
	public static AdsManager manager;
	private BannerView bannerViewM;
	private BannerView bannerViewP;
	private BannerView bannerViewC;
	private AdRequest request;
	
	/// <summary>
	/// A second copy that arrives with a later scene destroys its own game object, so manager keeps
	/// pointing at the first instance.
	/// </summary>
	void Awake()
	{
		if(manager == null)
		{
			DontDestroyOnLoad(gameObject);
			manager=this;
		}
		
		else if(manager != this)
		{
			Destroy(gameObject);
		}
	}
    /// <summary>
    /// The first Show call replaces the views built here; the Hide calls rely on Start having
    /// assigned them.
    /// </summary>
    void Start()
    {
        bannerViewM = new BannerView("YOUR_MENU_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		bannerViewP = new BannerView("YOUR_PAUSE_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		bannerViewC = new BannerView("YOUR_CUP_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
	}	
	
	//make banner visible
	public void ShowMBanner()
	{
		// Any exception from hiding or destroying the old view is ignored so that a fresh banner
		// is still created and loaded.
		try
		{
			bannerViewM.Hide();
			bannerViewM.Destroy();
		}
		catch
		{
		}
		
		bannerViewM = new BannerView("YOUR_MENU_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		// Every banner builds the same request shape and stores it in one shared field, which each
		// Show call overwrites.
		request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerViewM.LoadAd(request);
	}
	
	//hide banner
	public void HideMBanner()
	{
		// This only hides the banner; the view stays alive until the next ShowMBanner destroys it.
		bannerViewM.Hide();
	}
	
	//make banner visible
	public void ShowPBanner()
	{
		try
		{
			bannerViewP.Hide();
			bannerViewP.Destroy();
		}
		catch
		{
		}
		
		bannerViewP = new BannerView("YOUR_PAUSE_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerViewP.LoadAd(request);
	}
	
	//hide banner
	public void HidePBanner()
	{
		bannerViewP.Hide();
	}
	
	//make banner visible
	public void ShowCBanner()
	{
		try
		{
			bannerViewC.Hide();
			bannerViewC.Destroy();
		}
		catch
		{
		}
		
		bannerViewC = new BannerView("YOUR_CUP_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerViewC.LoadAd(request);
	}
	
	//hide banner
	public void HideCBanner()
	{
		bannerViewC.Hide();
	}
}
