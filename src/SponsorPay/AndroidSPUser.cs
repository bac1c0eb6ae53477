/*
 * Android version of SPUser that passes JSON strings to and from a Java wrapper through JNI; the
 * wrapper object is created on first access and reused after that.
 */
using UnityEngine;

namespace SponsorPay
{
public class AndroidSPUser : SPUser
{

  private AndroidJavaObject spUser;
  private AndroidJavaObject SPUserObject
  {
    get
    {
      if (spUser == null)
        spUser = new AndroidJavaObject("com.sponsorpay.unity.SPUserWrapper");
      return spUser;
    }
  }

  protected override void NativePut(string json)
  {
    SPUserObject.Call("put", json);
  }

  protected override string GetJsonMessage(string key)
  {
    return SPUserObject.Call<string>("get", key);
  }

}

}
