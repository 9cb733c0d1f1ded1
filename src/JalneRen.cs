/*
 * Declares a Unity MonoBehaviour whose static GetSystemLanguage returns string.Empty on every
 * call.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public class JalneRen : MonoBehaviour 
{	
	public static string GetSystemLanguage()
	{
		return string.Empty;
	}
}
