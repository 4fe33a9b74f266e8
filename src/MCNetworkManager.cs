/*
 * Checks reachability by requesting a web page in a coroutine and passing true or false to a
 * callback; Start runs this once with an empty callback. TestConnection polls Unity's legacy
 * connection tester and keeps its findings in fields: useNat tells whether NAT punchthrough is
 * needed, and doneTesting turns true once a final answer is known.
 */
using System.Collections;
using UnityEngine;

[SingletonAttribute("MCNetworkManager", false)]
public class MCNetworkManager : Singleton<MCNetworkManager>
{
    int serverPort = 9999;

    bool doneTesting = false;
    bool probingPublicIP = false;
    bool useNat = false;
    float timer = 0.0f;

    static System.Action<bool> mc;

    ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;

    void Start()
    {
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
        }));
    }

    public IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Reports offline only when the request has an error and no bytes arrived, so a partial
        // response still counts as connected.
        if (www.error != null && www.bytesDownloaded <= 0)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    void Update()
    {
    }

    private void TestConnection()
    {

        // Start/Poll the connection test and react to the results accordingly
        connectionTestResult = Network.TestConnection();
        // Undetermined sets doneTesting to false, so the caller must call again until a final
        // status comes back.
        switch (connectionTestResult)
        {
            case ConnectionTesterStatus.Error:
                doneTesting = true;
                break;
            case ConnectionTesterStatus.Undetermined:
                doneTesting = false;
                break;
            case ConnectionTesterStatus.PublicIPIsConnectable:
                useNat = false;
                doneTesting = true;
                break;
            case ConnectionTesterStatus.PublicIPPortBlocked:
                useNat = false;
                // On the first blocked-port result a NAT test starts and a 10-second deadline is
                // set. Calls after that deadline give up on the public IP and choose NAT; calls
                // before it change nothing.
                if (!probingPublicIP)
                {
                    connectionTestResult = Network.TestConnectionNAT();
                    probingPublicIP = true;
                    timer = Time.time + 10;
                }
                else if (Time.time > timer)
                {
                    probingPublicIP = false;
                    useNat = true;
                    doneTesting = true;
                }
                break;
            case ConnectionTesterStatus.PublicIPNoServerStarted:
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                useNat = true;
                doneTesting = true;
                break;
            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                useNat = true;
                doneTesting = true;
                break;
            case ConnectionTesterStatus.NATpunchthroughFullCone:
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
                useNat = true;
                doneTesting = true;
                break;
        }
    }
}
