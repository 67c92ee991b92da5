/*
 * Defines access to a loaded custom native ad: its template id, its text and image assets by name
 * (images as raw bytes), and click and impression reporting.
 */
using System.Collections.Generic;


namespace GoogleMobileAds.Common
{
    using UnityEngine;       

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
