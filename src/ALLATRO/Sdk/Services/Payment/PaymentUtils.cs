/*
 * Helpers for reporting a purchase to the SDK's server. GetStore maps the running platform to a
 * store code. PrepareRequest copies the receipt and signature out of a Unity IAP product receipt
 * into form fields of a BestHTTP request. Every path through PrepareRequest adds exactly one
 * receipt field and one signature field. It uses empty strings when data is missing or the
 * platform is neither Android nor iPhone.
 */
using BestHTTP;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ALLATRO.Sdk.Services.Payment
{
    public class PaymentUtils
    {
        public static int GetStore()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return (int)ServerStore.GOOGLE;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return (int)ServerStore.IOS;
            }

            // Any other platform, the editor included, falls through to this literal.
            return 2;
        }

        public static void PrepareRequest(HTTPRequest request, UnityEngine.Purchasing.Product product)
        {
            // The outer receipt is read as a flat map of strings; its payload entry carries the
            // store-specific data.
            Dictionary<string, string> receiptDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(product.receipt);
            string rawData = string.Empty;

            if (receiptDictionary.TryGetValue("payload", out rawData))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android the payload is itself JSON, holding the purchase data under json
                    // and its signature under signature.
                    Dictionary<string, string> signatureDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(rawData);
                    string receiptJson = string.Empty;

                    if (signatureDictionary.TryGetValue("json", out receiptJson))
                    {
                        request.AddField("receipt", receiptJson);
                    }
                    else
                    {
                        request.AddField("receipt", string.Empty);
                    }

                    string signature = string.Empty;

                    if (signatureDictionary.TryGetValue("signature", out signature))
                    {
                        request.AddField("signature", signature);
                    }
                    else
                    {
                        request.AddField("signature", string.Empty);
                    }
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // On iPhone the payload is sent whole as the receipt, with an empty signature.
                    request.AddField("receipt", rawData);
                    request.AddField("signature", string.Empty);
                }
                else
                {
                    request.AddField("receipt", string.Empty);
                    request.AddField("signature", string.Empty);
                }
            }
            else
            {
                request.AddField("receipt", string.Empty);
                request.AddField("signature", string.Empty);
            }
        }
    }
}
