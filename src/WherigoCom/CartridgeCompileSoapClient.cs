using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace LorroRex.Urwigo.WherigoCom
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = true, WrapperName = "CompileGWZFile", WrapperNamespace = "http://www.wherigo.com/services/")]
    public class CompileGWZFileRequest
    {
        [MessageBodyMemberAttribute(Namespace = "http://www.wherigo.com/services/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] cartridgeFile;

        [MessageBodyMemberAttribute(Namespace = "http://www.wherigo.com/services/", Order = 1)]
        public DeviceType deviceType;

        [MessageBodyMemberAttribute(Namespace = "http://www.wherigo.com/services/", Order = 2)]
        public string username;

        [MessageBodyMemberAttribute(Namespace = "http://www.wherigo.com/services/", Order = 3)]
        public string password;

        public CompileGWZFileRequest()
        {
        }

        public CompileGWZFileRequest(byte[] cartridgeFile, DeviceType deviceType, string username, string password)
        {
            this.cartridgeFile = cartridgeFile;
            this.deviceType = deviceType;
            this.username = username;
            this.password = password;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = true, WrapperName = "CompileGWZFileResponse", WrapperNamespace = "http://www.wherigo.com/services/")]
    public class CompileGWZFileResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://www.wherigo.com/services/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] CompileGWZFileResult;

        public CompileGWZFileResponse()
        {
        }

        public CompileGWZFileResponse(byte[] CompileGWZFileResult)
        {
            this.CompileGWZFileResult = CompileGWZFileResult;
        }
    }

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CartridgeCompileSoapClient : ClientBase<CartridgeCompileSoap>, CartridgeCompileSoap
    {
        public CartridgeCompileSoapClient()
        {
        }

        public CartridgeCompileSoapClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public CartridgeCompileSoapClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public CartridgeCompileSoapClient(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public CartridgeCompileSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        CompileGWZFileResponse CartridgeCompileSoap.CompileGWZFile(CompileGWZFileRequest request)
        {
            return base.Channel.CompileGWZFile(request);
        }

        public byte[] CompileGWZFile(byte[] cartridgeFile, DeviceType deviceType, string username, string password)
        {
            CompileGWZFileRequest inValue = new CompileGWZFileRequest();
            inValue.cartridgeFile = cartridgeFile;
            inValue.deviceType = deviceType;
            inValue.username = username;
            inValue.password = password;
            CompileGWZFileResponse retVal = ((CartridgeCompileSoap)(this)).CompileGWZFile(inValue);
            return retVal.CompileGWZFileResult;
        }
    }
}
