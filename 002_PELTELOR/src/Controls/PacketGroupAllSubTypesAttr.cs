/*
 * Overrides CreateAttr so that, for any subclass and path handed in by the base
 * UiAllSubClassAttrs, the attribute produced is a PacketGroupAttribute.
 */
using System;
using SolidCore;
using CmdInterface;
using System.Windows;

namespace Controls
{
    public class PacketGroupAllSubTypesAttr : UiAllSubClassAttrs
    {
        public PacketGroupAllSubTypesAttr(Type baseType, string packetPropertyPath)
            : base(baseType, packetPropertyPath)
        {
        }

        public override UiAttribute CreateAttr(Type subClass, string path)
        {
            return new PacketGroupAttribute(subClass, path);
        }
            
    }
}
