// Stand-in for Homebrew's inspector Foldout attribute (editor grouping only).
using System;

namespace Homebrew
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FoldoutAttribute : Attribute
    {
        public FoldoutAttribute(string name, bool foldEverything = false) { }
    }
}
