namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the native ad types.
    /// </summary>
    /// 
    public enum NativeAdType
    {
        // Custom templates.
        CustomTemplate
        
    }

}
