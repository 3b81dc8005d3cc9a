/*
 * Rebuilds the offer end time from date parts stored in PlayerPrefs under keys formed from
 * OfferNumber. It then refreshes T1 once a second with the remaining days, hours, minutes and
 * seconds. Once the remaining time turns negative, the refresh loop stops and Canvas_C is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Limited Offer Timer
/// This class gets DateTime of the end of limited offer time
/// </summary>
public class LimitedOfferTimer : MonoBehaviour 
{
	DateTime DT_End;
	DateTime DT_Current;
	int Diff_Seconds;

    public Text T1;

	int ShowDay;
    int ShowHours;
    int ShowMinutes;
    int ShowSeconds;

    public GameObject Canvas_C;
    public int OfferNumber;

	// Use this for initialization
	void Start () 
	{
        if (!PlayerPrefs.HasKey("Offer" + OfferNumber + "_Year"))
        {
            // An offer with no stored end starts now and ends 24 hours later.
            DateTime end = DateTime.Now.AddHours(24);
            PlayerPrefs.SetInt("Offer" + OfferNumber + "_Day", end.Day);
            PlayerPrefs.SetInt("Offer" + OfferNumber + "_Month", end.Month);
            PlayerPrefs.SetInt("Offer" + OfferNumber + "_Year", end.Year);
            PlayerPrefs.SetInt("Offer" + OfferNumber + "_Hour", end.Hour);
            PlayerPrefs.SetInt("Offer" + OfferNumber + "_Minute", end.Minute);
            PlayerPrefs.Save();
        }
        int day = PlayerPrefs.GetInt("Offer" + OfferNumber + "_Day");
		// DT_End starts at DateTime's default, which is day 1 of month 1 of year 1, so day, month
		// and year are each added minus one; a stored day of 1 adds no days.
        DT_End = DT_End.AddMonths(PlayerPrefs.GetInt("Offer" + OfferNumber + "_Month")-1);
        DT_End = DT_End.AddYears(PlayerPrefs.GetInt("Offer" + OfferNumber + "_Year")-1);
		DT_End = DT_End.AddDays(day-1);
        DT_End = DT_End.AddHours(PlayerPrefs.GetInt("Offer" + OfferNumber + "_Hour"));
        DT_End = DT_End.AddMinutes(PlayerPrefs.GetInt("Offer" + OfferNumber + "_Minute"));

		CheckForOffer ();
	}

    void OfferEnded()
    {
        Canvas_C.SetActive(false);
    }

    void CheckForOffer()
	{
		DT_Current = DateTime.Now;

		Diff_Seconds = (int)(DT_End - DT_Current).TotalSeconds;
		ShowDay = (DT_End - DT_Current).Days;
        ShowHours = (DT_End - DT_Current).Hours;
        ShowMinutes = (DT_End - DT_Current).Minutes;
        ShowSeconds = (DT_End - DT_Current).Seconds;
        T1.text = SimplifyNumber.Simplify(ShowDay) + " : " + SimplifyNumber.Simplify(ShowHours) + " : " + SimplifyNumber.Simplify(ShowMinutes) + " : " + SimplifyNumber.Simplify(ShowSeconds);

		if (Diff_Seconds >= 0) 
		{
            Invoke("CheckForOffer", 1);
		} 
		else 
		{
            OfferEnded();
		}

	}

}
