using System.Reflection;

namespace Controls
{
    /// <summary>
    /// This node parameter does not support binding and can not be changed.
    /// This clas is used as a place holder for visibility atributres should
    /// they be used.
    /// </summary>
    public class StaticBinding_c : BindingNode_c
    {
        /// <summary>
        /// Node that passes true to its base and takes part in no data transfer.
        /// </summary>
        public StaticBinding_c()
            : base(true)
        {

        }
        /// <summary>
        /// Every transfer is a no-op, so packets, settings and registry never change this node.
        /// </summary>
        public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket)
        {
        }

        public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket)
        {
        }

        public override void TransferParameterToSettings(EnvironmentKey_c key)
        {
        }

        public override void TransferParameterFromSettings(EnvironmentKey_c key)
        {
        }

        public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key)
        {
        }

        public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key)
        {
        }
    }
}
