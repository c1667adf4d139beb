// Stand-in for EasyEditor's inspector attributes (Inspector, BeginHorizontal, EndHorizontal):
// they only lay out the Unity inspector, so they carry no behaviour here.
using System;

namespace EasyEditor
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class InspectorAttribute : Attribute
    {
        public string group;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BeginHorizontalAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EndHorizontalAttribute : Attribute { }
}
