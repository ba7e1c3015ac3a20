/*
 * Quantity picker for selling an item. Setup resets the count to 1, Increase and Decrease keep it
 * between 1 and maxAmount and refresh the amount and total, and confirming hides the window and
 * passes itemID and amount to ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowSell : MonoBehaviour {

    public Text textAmount;
    public Text textPrice;
    public string itemID;
    public int amount;
    public int price;
    public int maxAmount;

    public void Setup(string _itemID, int _price, int _maxAmount)
    {
        itemID = _itemID;
        price = _price;
        maxAmount = _maxAmount;

        amount = 1;

        textAmount.text = "" + amount;
        textPrice.text = "" + (amount * price);

    }

    public void Increase()
    {
        amount++;
        // With price 20 and maxAmount 3, increasing from 3 stays at 3 and the total shows 60.
        amount = Mathf.Clamp(amount, 1, maxAmount);

        textAmount.text = "" + amount;
        textPrice.text = "" + (amount * price);

    }

    public void Decrease()
    {
        amount--;
        amount = Mathf.Clamp(amount, 1, maxAmount);

        textAmount.text = "" + amount;
        textPrice.text = "" + (amount * price);
    }

    public void ComfirmSell()
    {
        gameObject.SetActive(false);

        ShopManager.instance.DestroyCraftItem(itemID, amount);
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
