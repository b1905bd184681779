using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Mono's formatter hands no known types to the serializer of a synchronous operation, so the
    /// contract's ServiceKnownType(typeof(object[])) has no effect and an object[] inside an
    /// object-typed value fails to serialize. This behaviour passes the operation's own known types.
    /// </summary>
    public class KnownTypesOperationBehavior : DataContractSerializerOperationBehavior
    {
        readonly OperationDescription operation;

        public KnownTypesOperationBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }

        /// <summary>
        /// Puts this behaviour in place of each operation's DataContractSerializerOperationBehavior.
        /// </summary>
        public static void Apply(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesOperationBehavior(operation));
            }
        }
    }
}
