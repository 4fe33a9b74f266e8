/// <summary>
/// Holds one app request's id, payload and sender, with the id's prefix split off at construction.
/// </summary>
public class FbAppRequestData
{
    public string requestId;

    public string requestIdPrefix;

    public string data;

    public string senderName;

    public string senderId;

    public FbAppRequestData(string requestId, string data, string senderName, string senderId)
    {
        this.requestId = requestId;
        // Text before the first underscore: "12_34" gives "12", and an id with no underscore is
        // kept whole. A null id throws here.
        this.requestIdPrefix = requestId.Split('_')[0];
        this.data = data;
        this.senderName = senderName;
        this.senderId = senderId;
    }

    public FbAppRequestData()
    {

    }

    public override string ToString()
    {
        return string.Format("Request ID: {0}, Sender ID: {1}, Sender Name: {2}, Data: {3}", requestId, senderId, senderName, data);
    }
}
