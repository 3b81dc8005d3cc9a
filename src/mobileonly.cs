/*
 * Deactivates its object when the platform does not match the mobile flag.
 */
using UnityEngine;

public class mobileonly : MonoBehaviour
{
    public bool mobile = true;
    void Start()
    {
        // Android, iPhone and WP8 count as mobile; with mobile true the object stays active only
        // there, and with false only elsewhere.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.WP8Player)
        {
            if (!mobile)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (mobile)
            {
                gameObject.SetActive(false);
            }

        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
