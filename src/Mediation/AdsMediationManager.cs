using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mediation
{
    public class AdsMediationManager : MonoBehaviour
    {

        public enum AdSource
        {
            None,
            UnityAds,
            Admob,
            Facebook
        }


        public readonly AdSource[] SOURCES = new []
        {
            AdSource.UnityAds, AdSource.Admob, AdSource.Facebook
        };
        private const string DEFAULT_CONFIG = "1,1,3,1,2,1";

        private bool initialized;

        private List<AdSource> sourcesOrder = new List<AdSource>()
            {AdSource.UnityAds, AdSource.Facebook, AdSource.UnityAds};

        private Dictionary<AdSource, int> impressionsNumbers = new Dictionary<AdSource, int>()
        {
            {AdSource.UnityAds, 0}, {AdSource.Admob, 0}, {AdSource.Facebook, 0},
        };

        private AdSource currentSource
        {
            get { return (AdSource) PlayerPrefs.GetInt("ueicyn5784t35yc83457cty", (int) AdSource.UnityAds); }
            set { PlayerPrefs.SetInt("ueicyn5784t35yc83457cty", (int) value); }
        }

        private int impressionsCounter
        {
            get { return PlayerPrefs.GetInt("o54iubym4u59846vm345", 0); }
            set { PlayerPrefs.SetInt("o54iubym4u59846vm345", value); }
        }
        
        string _mediationSettingsRawAndroid;
        string _mediationSettingsRawIOS;
        string _mediationSettingsRaw;


        public string MediationSettingsRawAndroid
        {
            get
            {
                return _mediationSettingsRawAndroid;
            }
            set
            {
                _mediationSettingsRawAndroid = value;
                MediationSettingsRaw = value;
            }
        }

        public string MediationSettingsRawIOS
        {
            get
            {
                return _mediationSettingsRawIOS;
            }
            set
            {
                _mediationSettingsRawIOS = value;
            }
        }

        public string MediationSettingsRaw
        {
            get
            {
                return _mediationSettingsRaw;
            }
            set
            {
                _mediationSettingsRaw = value;
                Debug.Log("New mediation settings " +_mediationSettingsRaw + " " + Time.time);
                parseAdsSettings();
            }
        }

        private UnityAdsManager unityAds;

        private AdmobManager admobAds;
        private FacebookAdsManager facebookAds;

        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        void Start()
        {
            unityAds = gameObject.AddComponent<UnityAdsManager>();
            admobAds = gameObject.AddComponent<AdmobManager>();
            facebookAds = gameObject.AddComponent<FacebookAdsManager>();
            if (!initialized)
            {
                MediationSettingsRaw = DEFAULT_CONFIG;
            }
        }


        public void ShowInterstitial(AdsPlacement placement, string objectId)
        {
            if (!initialized)
            {
                return;
            }

            IAdsManager manager = GetAdsManager(currentSource);
            if (manager.IsVideoReady(placement))
            { 
                impressionsCounter++;
                manager.ShowSimpleAd(placement, objectId);
            }
            else
            {
                showRandomInterstitial(placement, objectId);
            }
            updateCurrentSource();
        }

        public void ShowRewarded(Action callback, AdsPlacement placement, string objectId)
        {
            if (!initialized)
            {
                return;
            }

            IAdsManager manager = GetAdsManager(currentSource);
            if (manager.IsVideoReady(placement))
            {
                impressionsCounter++;
                manager.ShowRewarded(callback, placement, objectId);
            }
            else
            {
                showRandomRewarded(callback, placement, objectId);
            }
            updateCurrentSource();
        }

        private void showRandomInterstitial(AdsPlacement placement, string objectId)
        {
            foreach (AdSource source in sourcesOrder)
            {
                IAdsManager manager = GetAdsManager(source);
                if (manager.IsVideoReady(placement) && impressionsNumbers[source] > 0)
                {
                    impressionsCounter++;
                    manager.ShowSimpleAd(placement, objectId);
                    return;
                }
            }
        }

        private void showRandomRewarded(Action callback, AdsPlacement placement, string objectId)
        {
            foreach (AdSource source in sourcesOrder)
            {
                IAdsManager manager = GetAdsManager(source);
                if (manager.IsVideoReady(placement) && impressionsNumbers[source] > 0)
                {
                    impressionsCounter++;
                    manager.ShowRewarded(callback, placement, objectId);
                    return;
                }
            }
        }

        private void updateCurrentSource()
        {
            while (impressionsCounter >= impressionsNumbers[currentSource])
            {
                currentSource = getNextSource(currentSource);
                impressionsCounter = 0;
            }
        }

        private AdSource getNextSource(AdSource from)
        {
            for (int i = 0; i < sourcesOrder.Count; i++)
            {
                if (sourcesOrder[i] == from)
                {
                    if (i == sourcesOrder.Count - 1)
                    {
                        return sourcesOrder[0];
                    }
                    return sourcesOrder[i + 1];
                }
            }

            return AdSource.UnityAds;
        }

        private IAdsManager GetAdsManager(AdSource source)
        {
            switch (source)
            {
                case AdSource.UnityAds:
                    return unityAds;
                case AdSource.Admob:
                    return admobAds;
                case AdSource.Facebook:
                    return facebookAds;
                default:
                    return unityAds;
            }
        }
        
        private void parseAdsSettings()
        {
            if (string.IsNullOrEmpty(MediationSettingsRaw))
            {
                Debug.LogError("Mediation settings is empty");
                return;
            }
            string[] raw = MediationSettingsRaw.Split(',');
            if (raw == null || raw.Length != SOURCES.Length * 2)
            {
                Debug.LogError("Mediation settings length must be=" + SOURCES.Length*2);
                return;
            }
            int[] numbers = new int[SOURCES.Length * 2];
            try
            {
                for (int i = 0; i < raw.Length; i++)
                {
                    numbers[i] = int.Parse(raw[i]);
                }
            }
            catch (Exception)
            {
                Debug.LogError("Cannot parse mediation settings to int: " + MediationSettingsRaw);
                return;
            }

            List<AdSource> srcList = new List<AdSource>();
            for (int i = 0; i < numbers.Length; i += 2)
            {
                srcList.Add((AdSource)numbers[i]);
            }
            foreach (var src in SOURCES)
            {
                if (!srcList.Contains(src))
                {
                    Debug.LogError("Mediation settings has no " + src +" source");
                    return;
                }
            }

            bool allAreZeros = true;
            for (int i = 1; i < numbers.Length; i += 2)
            {
                if (numbers[i] != 0)
                {
                    allAreZeros = false;
                }
            }

            if (allAreZeros)
            {
                Debug.LogError("You must set at least one non-zero source");
                return;
            }

            sourcesOrder = new List<AdSource>();
            impressionsNumbers = new Dictionary<AdSource, int>();
            for (int i = 0; i < numbers.Length; i += 2)
            {
                AdSource source = (AdSource) numbers[i];
                int imp = numbers[i + 1];
                sourcesOrder.Add(source);
                impressionsNumbers.Add(source, imp);
            }
            currentSource = sourcesOrder[0];
            impressionsCounter = 0;
            updateCurrentSource();
            initialized = true;
        }

        public void ShowBottomBanner()
        {
            if (admobAds != null)
            {
                admobAds.ShowBottomBanner();
            }
        }

        public void HideBottomBanner()
        {
            if (admobAds != null)
            {
                admobAds.HideBottomBanner();
            }
        }

        public bool IsVideoReady(AdsPlacement placement)
        {
            if (!initialized)
            {
                return false;
            }
            foreach (AdSource source in sourcesOrder)
            {
                IAdsManager manager = GetAdsManager(source);
                if (manager.IsVideoReady(placement) && impressionsNumbers[source] > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
