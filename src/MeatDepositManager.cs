/*
 * Whenever enabled, trades exactly five Slime Meat from the player's items for 500 money with two
 * notifications, or shows a request for five when the player holds fewer or none.
 */
using UnityEngine;

public class MeatDepositManager : MonoBehaviour
{
    private void OnEnable(){
        PlayerController playerController = FindObjectOfType<PlayerController>();
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        if(itemManager.hasItem("Slime Meat")){
            int numberOfSlimeMeats = 5;
            // hasItem alone is not enough: holding 3 fails this check, removes nothing and shows
            // the same request as having none.
            if(itemManager.GetItemQuantity("Slime Meat") >= numberOfSlimeMeats){
                
                itemManager.RemoveItems("Slime Meat", numberOfSlimeMeats);

                HandleNotification("Deposited 5 Slime Meat");
                HandleNotification("+$500 from the Butcher");
                playerController.AddMoney(500);
            }else{
                HandleNoMeat();
            }
        }else{
            HandleNoMeat();
        }
        // Disabled again, as the cat's deposit does, so the marker's next enable is a new attempt.
        gameObject.SetActive(false);
    }

    void HandleNoMeat(){
        HandleNotification("Need 5 Slime Meat");
    }
    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

}
