/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using System.Runtime.Serialization.Json;  
using System.Net.Http;  
using System.Net.Security;  
using System.Net.Sockets;  
using System.Net.Http.Headers;  

public class getResponse : MonoBehaviour
{
    
}
