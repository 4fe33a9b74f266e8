/*
 * Posts JSON bodies for the tracking service with BestHTTP. The constructor fixes two endpoints
 * from the sandbox flag, each a base URL joined to a route constant. MakeApiCall targets the
 * activity endpoint and MakeNotificationEventCall targets the notification endpoint. Both add the
 * same headers and body before sending.
 */
using BestHTTP;
using System;
using System.Text;

namespace ALLATRO.Sdk.Services.Tracking
{
    public class RequestHelper
    {
        public Uri apiUri { get; private set; }

        public Uri notificationUri { get; private set; }

        private string clientId { get; set; }

        public RequestHelper(string clientId, bool isSandbox)
        {
            this.clientId = clientId;

            if (isSandbox)
            {
                apiUri = new System.Uri(Constants.SERVER_SANDBOX_URL + Constants.TRACKING_EVENT_ROUTE);
                notificationUri = new System.Uri(Constants.NOTIFICATION_EVENT_SANDBOX_URL + Constants.NOTIFICATION_EVENT_ROUTE);
            }
            else
            {
                apiUri = new System.Uri(Constants.SERVER_RELEASE_URL + Constants.TRACKING_EVENT_ROUTE);
                notificationUri = new System.Uri(Constants.NOTIFICATION_EVENT_PRODUCTION_URL + Constants.NOTIFICATION_EVENT_ROUTE);
            }
        }

        public void MakeApiCall(string rawData)
        {
            HTTPRequest request = new HTTPRequest(apiUri, HTTPMethods.Post, OnRequestCallback);
            PrepareRequest(request, rawData);
            request.Send();
        }

        public void MakeNotificationEventCall(string rawData)
        {
            HTTPRequest request = new HTTPRequest(notificationUri, HTTPMethods.Post, OnRequestCallback);
            PrepareRequest(request, rawData);
            request.Send();
        }

        private void PrepareRequest(HTTPRequest request, string rawData)
        {
            // Leaves BestHTTP's alternate SSL handling off for these requests.
            request.UseAlternateSSL = false;
            request.AddHeader(Constants.CLIENT_ID_HEADER, clientId);
            request.AddHeader(Constants.CONTENT_TYPE_HEADER, "application/json");

            // The body is encoded as UTF-8 bytes, which is what the header below counts.
            request.RawData = Encoding.UTF8.GetBytes(rawData);

            // The length counts bytes, not characters: a body of "é" is one character but sends 2
            // bytes.
            request.AddHeader(Constants.CONTENT_LENGTH_HEADER, request.RawData.Length.ToString());
        }

        /// <summary>
        /// Both request kinds route their responses to this handler.
        /// </summary>
        private void OnRequestCallback(HTTPRequest request, HTTPResponse response)
        {
        }
    }
}
