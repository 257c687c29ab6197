using System.Collections.Generic;
using MideRel.Appsflyer.ConversionDataProvider;
using UnityEngine;
using AppsFlyerSDK;
#if UNITY_IOS
using Unity.Advertisement.IosSupport;
#endif

namespace MideRel.Appsflyer
{
 public interface IAppsflyerManager{
  string AppsflyerId{ get;}
  bool IsInitialized{ get;}
  
  void Initialize();

  void SendConversionDataRequest();

  void ProcessConversionData(System.Action<AppsflyerConversionData> callback);
  
  void TrackRichEvent(string eventName, Dictionary<string, string> eventData = null);
  
  void TrackEvent(string eventName, string eventValue);

 }
}
