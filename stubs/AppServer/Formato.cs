// Stand-in for the application server: mends what Mono's WCF does not do for the net10.0 client.
// Mono ignores [ServiceKnownType], so the stand-in reads and writes each operation's message
// itself, with object[] as a known type; each call received is printed here, with its input.
// Mono's own fault for an exception in an operation cannot be written and carries no RelatesTo,
// so the client would wait until its timeout: Fallas writes the fault instead.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace AppServer
{
    public class Formato : IOperationBehavior
    {
        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            dispatchOperation.Formatter = new Formateador(operationDescription);
        }

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation) { }
        public void Validate(OperationDescription operationDescription) { }
    }

    public class Formateador : IDispatchMessageFormatter
    {
        private static readonly Type[] conocidos = { typeof(object[]) };
        private readonly OperationDescription operacion;

        public Formateador(OperationDescription operacion)
        {
            this.operacion = operacion;
        }

        private static DataContractSerializer Serializador(MessagePartDescription parte)
        {
            return new DataContractSerializer(parte.Type, parte.Name, parte.Namespace, conocidos);
        }

        private static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            if (arreglo == null) { return valor == null ? "null" : valor.ToString(); }
            return "{" + string.Join(", ", Array.ConvertAll(arreglo, Texto)) + "}";
        }

        public void DeserializeRequest(Message message, object[] parameters)
        {
            MessagePartDescriptionCollection partes = operacion.Messages[0].Body.Parts;
            if (partes.Count > 0)
            {
                XmlDictionaryReader lector = message.GetReaderAtBodyContents();
                lector.ReadStartElement();
                for (int i = 0; i < partes.Count; i++)
                {
                    lector.MoveToContent();
                    parameters[i] = Serializador(partes[i]).ReadObject(lector);
                }
            }
            Console.WriteLine(operacion.Name + "(" + string.Join(", ", Array.ConvertAll(parameters, Texto)) + ")");
        }

        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            return Message.CreateMessage(messageVersion, operacion.Messages[1].Action, new Respuesta(operacion.Messages[1].Body, parameters, result));
        }

        private class Respuesta : BodyWriter
        {
            private readonly MessageBodyDescription cuerpo;
            private readonly object[] parameters;
            private readonly object result;

            public Respuesta(MessageBodyDescription cuerpo, object[] parameters, object result) : base(true)
            {
                this.cuerpo = cuerpo;
                this.parameters = parameters;
                this.result = result;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(cuerpo.WrapperName, cuerpo.WrapperNamespace);
                if (cuerpo.ReturnValue != null && cuerpo.ReturnValue.Type != typeof(void))
                {
                    Serializador(cuerpo.ReturnValue).WriteObject(writer, result);
                }
                for (int i = 0; i < cuerpo.Parts.Count; i++)
                {
                    Serializador(cuerpo.Parts[i]).WriteObject(writer, parameters[i]);
                }
                writer.WriteEndElement();
            }
        }
    }

    public class Fallas : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            fault = Message.CreateMessage(version, MessageFault.CreateFault(FaultCode.CreateSenderFaultCode(null), error.Message), null);
            OperationContext contexto = OperationContext.Current;
            if (contexto != null)
            {
                fault.Headers.RelatesTo = contexto.IncomingMessageHeaders.MessageId;
            }
        }
    }
}
