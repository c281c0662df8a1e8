// Stand-in for Zenject (Zenject.InjectContext): what is being resolved, for whom, see README.md.
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// One step of a resolution: the container asked, the type wanted (MemberType), the object it is for
    /// (ObjectType, null for a root resolve) and the step that asked for that object (ParentContext).
    /// </summary>
    public class InjectContext
    {
        internal InjectContext(DiContainer container, Type memberType, Type objectType, object identifier,
            bool optional, InjectContext parentContext)
        {
            Container = container;
            MemberType = memberType;
            ObjectType = objectType;
            Identifier = identifier;
            Optional = optional;
            ParentContext = parentContext;
        }

        public DiContainer Container { get; }
        public Type MemberType { get; }
        public Type ObjectType { get; }
        public object Identifier { get; }
        public bool Optional { get; }
        public InjectContext ParentContext { get; }

        internal int Depth
        {
            get
            {
                int depth = 0;
                for (InjectContext c = ParentContext; c != null; c = c.ParentContext)
                {
                    depth++;
                }
                return depth;
            }
        }

        /// <summary>"A -> B -> C" from the outermost object down to the member type, for error messages.</summary>
        internal string ObjectGraph
        {
            get
            {
                var names = new List<string> { Name(MemberType) };
                for (InjectContext c = this; c != null; c = c.ParentContext)
                {
                    if (c.ObjectType != null && Name(c.ObjectType) != names[names.Count - 1])
                    {
                        names.Add(Name(c.ObjectType));
                    }
                }
                names.Reverse();
                return string.Join(" -> ", names);
            }
        }

        internal static string Name(Type type)
        {
            if (type == null)
            {
                return "?";
            }
            if (!type.IsGenericType)
            {
                return type.Name;
            }
            string name = type.Name;
            int tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }
            var args = new List<string>();
            foreach (Type arg in type.GetGenericArguments())
            {
                args.Add(Name(arg));
            }
            return name + "<" + string.Join(", ", args) + ">";
        }
    }
}
