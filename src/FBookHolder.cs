/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

using System.Xml.Serialization;



using System.Security;
using System.Security.Cryptography;
 
public class FBookHolder : MonoBehaviour {
 
}
