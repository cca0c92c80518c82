/*
 * Forwards a click on a date cell to the calendar's single instance, along with the cell's label
 * text.
 */
using UnityEngine;
using UnityEngine.UI;


public class CalendarDateItem : MonoBehaviour
{
    public Text LabelText;
    public Text ScoreText;
    public GameObject SuccessRoot;
    public GameObject BigSuccessRoot;

    public void OnDateItemClick()
    {
        // GetComponentInChildren returns the first Text found on this object or its children,
        // which is taken as the day label.
        CalendarController._calendarInstance.OnDateItemClick(gameObject.GetComponentInChildren<Text>().text);
    }

}
