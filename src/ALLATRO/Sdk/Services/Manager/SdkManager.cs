namespace ALLATRO.Sdk.Services.Manager
{
    using System;
    using System.Collections.Generic;
    using ALLATRO.Sdk.Services.Ads;
    using ALLATRO.Sdk.Services.Interfaces;
    using ALLATRO.Sdk.Services.Tracking;
    using BestHTTP;
    using UnityEngine;

    /// <summary>
    /// Entry point of the studio SDK, kept across scene loads: the registry of services (payment
    /// registers itself), the ad service, the tracker, and the builder of requests to the SDK
    /// server.
    /// </summary>
    [Singleton("SdkManager", true)]
    public class SdkManager : Singleton<SdkManager>
    {
        /// <summary>
        /// The game's id on the SDK server; sent with every request.
        /// </summary>
        public string clientId;

        /// <summary>
        /// Push service app id given to the tracker's device info.
        /// </summary>
        public string oneSignalAppId;

        /// <summary>
        /// Talk to the sandbox server instead of the release one.
        /// </summary>
        public bool isSandbox;

        /// <summary>
        /// The ad service; created on this object when not set.
        /// </summary>
        public AdManager adsManager;

        private readonly Dictionary<ServiceType, IG2Service> services = new Dictionary<ServiceType, IG2Service>();
        private G2Tracker trackingManager;
        private bool isInitialized;

        /// <summary>
        /// The registered payment service, or null when none has registered.
        /// </summary>
        public IPaymentManager PaymentManager
        {
            get
            {
                IG2Service service;
                return services.TryGetValue(ServiceType.PAYMENT, out service) ? service as IPaymentManager : null;
            }
        }

        /// <summary>
        /// The ad service.
        /// </summary>
        public AdManager AdsManager
        {
            get
            {
                if (adsManager == null)
                {
                    adsManager = GetComponent<AdManager>();
                }
                if (adsManager == null)
                {
                    adsManager = gameObject.AddComponent<AdManager>();
                }
                return adsManager;
            }
        }

        /// <summary>
        /// The tracker, made on first use with this object's client id, push app id and sandbox
        /// flag and the application version.
        /// </summary>
        public G2Tracker TrackingManager
        {
            get
            {
                if (trackingManager == null)
                {
                    trackingManager = new G2Tracker(clientId, oneSignalAppId, Application.version, isSandbox);
                }
                return trackingManager;
            }
        }

        public override void Awake()
        {
            base.Awake();
            isInitialized = true;
        }

        /// <summary>
        /// Registers a service under its type, replacing an earlier one.
        /// </summary>
        public void RegisterService(ServiceType type, IG2Service service)
        {
            services[type] = service;
        }

        /// <summary>
        /// Removes a service, only if it is the one registered under that type.
        /// </summary>
        public void UnregisterService(ServiceType type, IG2Service service)
        {
            IG2Service registered;
            if (services.TryGetValue(type, out registered) && registered == service)
            {
                services.Remove(type);
            }
        }

        /// <summary>
        /// Builds a request for a route on the SDK server (sandbox or release) carrying the client
        /// id header; the caller adds its fields and sends it. False, with no request, before the
        /// SDK object has started.
        /// </summary>
        public bool PrepareRequest(string route, HTTPMethods method, OnRequestFinishedDelegate callback, out HTTPRequest request)
        {
            if (!isInitialized)
            {
                request = null;
                return false;
            }
            Uri server = new Uri(isSandbox ? Constants.SERVER_SANDBOX_URL : Constants.SERVER_RELEASE_URL);
            request = new HTTPRequest(new Uri(server, route), method, callback);
            request.AddHeader(Constants.CLIENT_ID_HEADER, clientId ?? string.Empty);
            return true;
        }
    }
}
