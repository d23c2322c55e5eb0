using UnityEngine;

/// <summary>
/// 御霊図鑑の各ページの雛型.
/// </summary>
public class MitamaInformationDetailPage : MonoBehaviour
{
    /// <summary>
    /// Index of this page within the dictionary's pages.
    /// </summary>
    public int pageIndex;
}
