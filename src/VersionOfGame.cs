using TMPro;
using UnityEngine;

/// <summary>
/// Labels its TextMeshProUGUI with a fixed title followed by Application.version when started.
/// </summary>
public class VersionOfGame : MonoBehaviour
{
    void Start()
    {
        GetComponent<TextMeshProUGUI>().text = "Clean The Road v" + Application.version;
    }
}
