using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace LorroRex.Urwigo.WherigoCom
{

  [Serializable]
  [GeneratedCodeAttribute("System.Xml", "4.0.30319.34230")]
  [XmlTypeAttribute(Namespace="http://www.wherigo.com/services/")]
  public enum DeviceType {
    
    /// <remarks/>
    PPC2003,
    
    /// <remarks/>
    GarminColorado,
    
    /// <remarks/>
    symbian,
    
    /// <remarks/>
    win32,
  }

  [ServiceContract(Namespace="http://www.wherigo.com/services/", ConfigurationName="WherigoCom.CartridgeCompileSoap")]
  [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
  public interface CartridgeCompileSoap
  {
    [OperationContractAttribute(Action="http://www.wherigo.com/services/CompileGWZFile", ReplyAction="*")]
    [XmlSerializerFormatAttribute()]
    CompileGWZFileResponse CompileGWZFile(CompileGWZFileRequest request);
  }
}
