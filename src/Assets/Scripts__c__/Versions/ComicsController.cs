/*
 * On Awake, walks the comics settings in list order and instantiates the prefab of the first entry
 * whose Enable check passes, placing it under Parent. At most one comic is created per load, and
 * none if no entry qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComicsController : MonoBehaviour
{
    #region Inspector

    [SerializeField] private List<ComicsSettings> comicsSettings; // условия появления
    [SerializeField] private GameObject parent; // место, где обтекать

    #endregion

    #region Getting/Setting

    public List<ComicsSettings> ComicsSettings
    {
        get { return comicsSettings; }
        set { comicsSettings = value; }
    }

    public GameObject Parent
    {
        get { return parent; }
        set { parent = value; }
    }

    #endregion

    #region Unity Methods, IEnumerators

    private void Awake()
    {
        for (int i = 0; i < ComicsSettings.Count; i++)
        {
            if (ComicsSettings[i].Enable())
            {
                Create(ComicsSettings[i].MainObject);
                return;
            }
        }
    }

    private void Create(GameObject prefab)
    {
        GameObject comics = Instantiate(prefab);
        // SetParent keeps world position by default, so scale and local position are reset
        // afterwards to place the comic at the parent's origin at unit scale.
        comics.transform.SetParent(Parent.transform);
        comics.transform.localScale = Vector3.one;
        comics.transform.localPosition = Vector3.zero;
    }

    #endregion
}
