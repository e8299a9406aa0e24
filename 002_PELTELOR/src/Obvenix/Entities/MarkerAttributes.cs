/*
 * Attributes SmartForm recognises without building a control: Bind is skipped, List and NodeList
 * have no input control yet.
 */
using System;

namespace Obvenix.Entities
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class BindAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ListAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class NodeListAttribute : Attribute
    {
    }
}
