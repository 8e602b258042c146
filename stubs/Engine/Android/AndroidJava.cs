// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException) and for
// the small part of the Android device's Java side the app talks to: UnityPlayer.currentActivity (files
// dirs, package manager, startActivity), Intent, Uri, java.io.File and FileProvider. Java classes are
// simulated by a table; an unknown class, constructor, method or field throws as a missing one would.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly JavaDevice.JClass jclass;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            jclass = JavaDevice.Find(className);
            if (jclass.New == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor in class " + className);
            jclass.New(this, args ?? new object[] { null });
        }

        internal AndroidJavaObject(JavaDevice.JClass c) { jclass = c; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { InvokeStatic(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)InvokeStatic(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            Func<object> f;
            if (!jclass.StaticFields.TryGetValue(fieldName, out f))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field '" + fieldName + "' in class " + jclass.Name);
            return (T)f();
        }

        public T Get<T>(string fieldName)
        {
            object v;
            // In this stub, a field can be read or written only after the stub itself has stored
            // it, as Make and the constructors do; Unity reaches any field the Java class
            // declares.
            if (!fields.TryGetValue(fieldName, out v))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no field '" + fieldName + "' in class " + jclass.Name);
            return (T)v;
        }

        public void Set<T>(string fieldName, T val)
        {
            if (!fields.ContainsKey(fieldName))
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no field '" + fieldName + "' in class " + jclass.Name);
            fields[fieldName] = val;
        }

        /// <summary>
        /// This does nothing in the stub, whereas Unity's Dispose releases the reference it holds
        /// to the Java object.
        /// </summary>
        public void Dispose() { }

        object Invoke(string m, object[] args)
        {
            Func<AndroidJavaObject, object[], object> f;
            if (this is AndroidJavaClass || !jclass.Methods.TryGetValue(m, out f))
                throw NoMethod(m);
            return f(this, args ?? new object[] { null });
        }

        object InvokeStatic(string m, object[] args)
        {
            Func<object[], object> f;
            if (!jclass.Statics.TryGetValue(m, out f))
                throw NoMethod(m);
            return f(args ?? new object[] { null });
        }

        Exception NoMethod(string m)
        {
            return new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + m + "' in class " + jclass.Name);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaDevice.Find(className)) { }
    }

    // The simulated Java side.
    internal static class JavaDevice
    {
        internal sealed class JClass
        {
            public string Name;
            public Action<AndroidJavaObject, object[]> New;
            public Dictionary<string, Func<AndroidJavaObject, object[], object>> Methods = new Dictionary<string, Func<AndroidJavaObject, object[], object>>();
            public Dictionary<string, Func<object[], object>> Statics = new Dictionary<string, Func<object[], object>>();
            public Dictionary<string, Func<object>> StaticFields = new Dictionary<string, Func<object>>();
        }

        const string ActionSend = "android.intent.action.SEND", ActionChooser = "android.intent.action.CHOOSER",
            ActionMain = "android.intent.action.MAIN", ExtraStream = "android.intent.extra.STREAM",
            ExtraText = "android.intent.extra.TEXT", ExtraIntent = "android.intent.extra.INTENT",
            ExtraTitle = "android.intent.extra.TITLE";

        static readonly Dictionary<string, JClass> classes = new Dictionary<string, JClass>();
        static AndroidJavaObject activity, packageManager;

        internal static JClass Find(string name)
        {
            JClass c;
            if (name == null || !classes.TryGetValue(name, out c))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
            return c;
        }

        static JClass Def(string name)
        {
            var c = new JClass { Name = name };
            classes[name] = c;
            return c;
        }

        static AndroidJavaObject Make(string cls, params object[] kv)
        {
            var o = new AndroidJavaObject(classes[cls]);
            for (int i = 0; i < kv.Length; i += 2) o.fields[(string)kv[i]] = kv[i + 1];
            return o;
        }

        static string F(AndroidJavaObject o, string key)
        {
            object v;
            return o != null && o.fields.TryGetValue(key, out v) ? v as string : null;
        }

        // A File for a directory that the device creates on request, as Android does for its files dirs.
        static AndroidJavaObject Dir(string path)
        {
            Directory.CreateDirectory(path);
            return Make("java.io.File", "path", JavaPath(path));
        }

        // java.io.File normalises its path: no repeated or trailing separators.
        static string JavaPath(string p)
        {
            while (p.Contains("//")) p = p.Replace("//", "/");
            return p.Length > 1 ? p.TrimEnd('/') : p;
        }

        static object Chain(AndroidJavaObject o, string key, object v)
        {
            o.fields[key] = v;
            return o;
        }

        static Dictionary<string, object> Extras(AndroidJavaObject intent)
        {
            return (Dictionary<string, object>)intent.fields["extras"];
        }

        static string Describe(AndroidJavaObject intent)
        {
            var x = Extras(intent);
            object v;
            if (F(intent, "action") == ActionChooser)
                return "chooser \"" + (x.TryGetValue(ExtraTitle, out v) ? v : "") + "\": " + Describe((AndroidJavaObject)x[ExtraIntent]);
            string s = F(intent, "action") ?? "(no action)";
            if (F(intent, "type") != null) s += " type=" + F(intent, "type");
            if (F(intent, "package") != null) s += " package=" + F(intent, "package");
            if (x.TryGetValue(ExtraText, out v)) s += " text=\"" + v + "\"";
            if (x.TryGetValue(ExtraStream, out v))
            {
                var uri = v as AndroidJavaObject;
                s += " stream=" + (F(uri, "file") ?? F(uri, "uri") ?? v);
            }
            return s;
        }

        static object StartActivity(AndroidJavaObject intent)
        {
            string pkg = F(intent, "package");
            // Here only an intent naming a package that is not installed throws. On Android,
            // startActivity throws ActivityNotFoundException for any intent that no installed
            // activity can handle.
            if (pkg != null && !EngineHost.InstalledPackages.Contains(pkg))
                throw new AndroidJavaException("android.content.ActivityNotFoundException: No Activity found to handle Intent { pkg=" + pkg + " }");
            string line = Describe(intent);
            EngineHost.StartedIntents.Add(line);
            EngineHost.Output("startActivity: " + line);
            return null;
        }

        static JavaDevice()
        {
            Def("com.unity3d.player.UnityPlayer").StaticFields["currentActivity"] =
                () => activity ?? (activity = Make("com.unity3d.player.UnityPlayerActivity"));

            var act = Def("com.unity3d.player.UnityPlayerActivity").Methods;
            act["getFilesDir"] = (o, a) => Dir(Path.Combine(Application.persistentDataPath, "internal"));
            act["getExternalFilesDir"] = (o, a) =>
                Dir(a[0] == null ? Application.persistentDataPath : Path.Combine(Application.persistentDataPath, (string)a[0]));
            act["getPackageManager"] = (o, a) => packageManager ?? (packageManager = Make("android.content.pm.PackageManager"));
            act["startActivity"] = (o, a) => StartActivity((AndroidJavaObject)a[0]);

            Def("android.content.pm.PackageManager").Methods["getLaunchIntentForPackage"] = (o, a) =>
            {
                var name = (string)a[0];
                if (name == null) throw new AndroidJavaException("java.lang.NullPointerException");
                if (!EngineHost.InstalledPackages.Contains(name)) return null;
                return Chain(new AndroidJavaObject("android.content.Intent", ActionMain), "package", name);
            };

            var intent = Def("android.content.Intent");
            intent.New = (o, a) =>
            {
                o.fields["extras"] = new Dictionary<string, object>();
                o.fields["action"] = a.Length > 0 ? a[0] as string : null;
            };
            intent.StaticFields["ACTION_SEND"] = () => ActionSend;
            intent.StaticFields["EXTRA_STREAM"] = () => ExtraStream;
            intent.StaticFields["EXTRA_TEXT"] = () => ExtraText;
            intent.Statics["createChooser"] = a =>
            {
                var c = new AndroidJavaObject("android.content.Intent", ActionChooser);
                Extras(c)[ExtraIntent] = a[0];
                Extras(c)[ExtraTitle] = a[1];
                return c;
            };
            intent.Methods["setAction"] = (o, a) => Chain(o, "action", a[0]);
            intent.Methods["setType"] = (o, a) => Chain(o, "type", a[0]);
            intent.Methods["setPackage"] = (o, a) => Chain(o, "package", a[0]);
            intent.Methods["setFlags"] = (o, a) => Chain(o, "flags", (int)a[0]);
            intent.Methods["putExtra"] = (o, a) =>
            {
                Extras(o)[(string)a[0]] = a[1];
                return o;
            };

            // Uri.parse keeps the string; a file:// Uri also knows its file.
            var uri = Def("android.net.Uri");
            uri.Statics["parse"] = a =>
            {
                var s = (string)a[0];
                return Make("android.net.Uri", "uri", s, "file", s.StartsWith("file://") ? Uri.UnescapeDataString(s.Substring(7)) : null);
            };
            uri.Methods["toString"] = (o, a) => F(o, "uri");

            var file = Def("java.io.File");
            file.New = (o, a) =>
            {
                var parent = a.Length > 1 ? (a[0] is AndroidJavaObject ? F((AndroidJavaObject)a[0], "path") : (string)a[0]) : null;
                var path = a.Length > 1 ? parent + "/" + a[1] : (string)a[0];
                if (path == null) throw new AndroidJavaException("java.lang.NullPointerException");
                o.fields["path"] = JavaPath(path);
            };
            file.Methods["toString"] = (o, a) => F(o, "path");
            // Path.GetFullPath does not resolve symbolic links, unlike Java's getCanonicalPath,
            // which does.
            file.Methods["getCanonicalPath"] = (o, a) => JavaPath(Path.GetFullPath(F(o, "path")));

            // FileProvider gives a content Uri that remembers the file behind it.
            Def("android.support.v4.content.FileProvider").Statics["getUriForFile"] = a =>
            {
                var path = F((AndroidJavaObject)a[2], "path");
                // This stub builds the Uri from the authority and the file name alone and never
                // checks the provider's configured paths. Android's FileProvider throws
                // IllegalArgumentException for a file outside those paths and puts the configured
                // path name into the Uri.
                return Make("android.net.Uri", "uri", "content://" + a[1] + "/" + Path.GetFileName(path), "file", Path.GetFullPath(path));
            };
        }
    }
}
