/*
 * Plain holder that exposes a panel's RectTransform and a list of selection panel objects to other
 * scripts; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NumbersPanel : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;
    [Space]
    [SerializeField]
    private List<GameObject> selectPanels;

    // Свойства
    public RectTransform RectTransform
    {
        get
        {
            return rectTransform;
        }
        set
        {
            rectTransform = value;
        }
    }
    public List<GameObject> SelectPanels
    {
        get
        {
            return selectPanels;
        }
        set
        {
            selectPanels = value;
        }
    }
}
