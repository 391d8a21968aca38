using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test body with its own copy of the game, the stand-ins and the host, so every static
/// starts fresh as in a new process. The body is a lambda that captures nothing.
/// </summary>
public static class Fresh
{
    static readonly string[] Own = { "Stubs", "Game", "Host", "Tests" };

    class Context : AssemblyLoadContext
    {
        // Not collectible: XmlSerializer's generated code may not refer to a collectible assembly.
        public Context() : base(false) { }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(Own, name.Name) < 0) return null;
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    public static void Run(Action body)
    {
        Run(body, new object[0]);
    }

    /// <summary>Runs the body with a value from outside, e.g. a data folder kept between two starts.</summary>
    public static void Run(Action<string> body, string value)
    {
        Run(body, new object[] { value });
    }

    static void Run(Delegate body, object[] args)
    {
        Context context = new Context();
        try
        {
            Assembly tests = context.LoadFromAssemblyName(typeof(Fresh).Assembly.GetName());
            MethodBase method = tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
            object target = null;
            if (!method.IsStatic)
            {
                // A lambda that captures nothing lives on the compiler's cached instance.
                target = method.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            }
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
