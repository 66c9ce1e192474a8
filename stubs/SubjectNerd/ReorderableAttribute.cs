// Stand-in for SubjectNerd's Reorderable List (editor plug-in; not rebuilt): the inspector attribute, inert here.
using System;

namespace SubjectNerd.Utilities
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute { }
}
