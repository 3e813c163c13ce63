// Stand-in for the Facebook Audience Network SDK (AudienceNetwork): a native ad's texts and its impression a frame after it is registered.
using System;
using SdkStandIns;
using UnityEngine;

namespace AudienceNetwork
{
	public class NativeAd
	{
		public string AdvertiserName { get; set; }
		public string Body { get; set; }
		public string CallToAction { get; set; }
		public string SocialContext { get; set; }
		public string SponsoredTranslation { get; set; }
		public int uniqueId { get; set; }
		public Action NativeAdWillLogImpression { get; set; }

		public void RegisterGameObject(GameObject gameObject)
		{
			SdkLoop.Later(1, () => NativeAdWillLogImpression?.Invoke());
		}

		public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToAction, RectTransform icon, Camera camera) { }
	}

	public class AdChoices : MonoBehaviour
	{
		public void SetAd(NativeAd nativeAd) { }
		public void AdChoicesTapped() { }
	}
}
