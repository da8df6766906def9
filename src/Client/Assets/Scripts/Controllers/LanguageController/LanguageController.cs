/*
 * On Start, asks each LocalizationModule in the serialized list, in list order, to localize its
 * text. An empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageController : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private List<LocalizationModule> localizationModules;

    #endregion

    #region Properties

    public List<LocalizationModule> LocalizationModules { get { return localizationModules; } set { localizationModules = value; } }

    #endregion

    #region Methods

    private void Start()
    {
        for (int i = 0; i < this.LocalizationModules.Count; i++)
        {
            this.LocalizationModules[i].LocalizeText();
        }
    }
    #endregion
}
