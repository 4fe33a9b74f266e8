/*
 * Abstract MonoBehaviour base that holds a purchasable item's id, name and consumable and
 * refundable flags as plain get/set properties over private fields.
 */
using UnityEngine;

public abstract class ItemPurchase : MonoBehaviour {

    private int id;
    private string name;

    private bool isConsumable;
    private bool isRefundable;


    /// <summary>
    /// Leaves the defaults in place: id 0, name null, both flags false.
    /// </summary>
    public ItemPurchase() { }

    /// <summary>
    /// Assigns through the properties, so any logic later added to a setter also runs here.
    /// </summary>
    public ItemPurchase(int id, string name, bool isConsumable, bool isRefundable)
    {
        this.Id = id;
        this.Name = name;
        this.IsConsumable = isConsumable;
        this.IsRefundable = isRefundable;
    }

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public bool IsConsumable
    {
        get
        {
            return isConsumable;
        }

        set
        {
            isConsumable = value;
        }
    }

    public bool IsRefundable
    {
        get
        {
            return isRefundable;
        }

        set
        {
            isRefundable = value;
        }
    }
}
