using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;

public class UrlTools : MonoBehaviour
{
    /// <summary>
    /// 快递路径
    /// </summary>
    public static string EXPRESS_URL_ADRESS = "http://api.fenroza.example";
    /// <summary>
    /// This path starts with a slash and the base has none, so joining them gives exactly one
    /// separator.
    /// </summary>
    public static string HANDSELFUKADETAILS = "/member/HandselFukaDetails.aspx";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
