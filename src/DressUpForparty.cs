using UnityEngine;

/// <summary>
/// The party dress-up panel: its hint hands and their flags, side bars and the mobile activity.
/// </summary>
public class DressUpForparty : MonoBehaviour
{
    private static DressUpForparty instance;
    public static DressUpForparty Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DressUpForparty>();
            }
            return instance;
        }
    }

    public GameObject mobileActivity;
    public GameObject dressUpPanel;

    public GameObject dressHand, shirtHand, hairHand, bandHand, shoeHand;
    public bool isDressHandActive, isShirtHandActive, isHairHandActive, isBandHandActive, isShoeHandActive;

    // Side bar per item: Dress 0, Hair 1, Bands 2, shoes 3, Shirt 4.
    public GameObject[] sideBars;
    public GameObject sideMenuMain;
}
