// Stand-in for the SmartFox client API (Sfs2X): class serialization for PutClass/GetClass.
// A class travels as an SFSObject holding "$C" (its full type name) and "$F" (its fields);
// GetClass finds the type in RunningAssembly and fills a new instance field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol.Serialization
{
    /// <summary>Base of the classes that PutClass/GetClass carry.</summary>
    public class SerializableSFSType
    {
    }

    public class DefaultSFSDataSerializer
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static DefaultSFSDataSerializer instance;

        public static DefaultSFSDataSerializer Instance
        {
            get { return instance ?? (instance = new DefaultSFSDataSerializer()); }
        }

        /// <summary>The assembly where the classes named by "$C" are looked up.</summary>
        public static Assembly RunningAssembly { get; set; }

        public SFSObject Cs2Sfs(object value)
        {
            var fields = new SFSObject();
            foreach (FieldInfo field in value.GetType().GetFields(Fields))
                Put(fields, field.Name, ToSfs(field.GetValue(value)));
            var obj = new SFSObject();
            obj.PutUtfString("$C", value.GetType().FullName);
            obj.PutSFSObject("$F", fields);
            return obj;
        }

        public object Sfs2Cs(SFSObject obj)
        {
            string name = obj.GetUtfString("$C");
            Type type = RunningAssembly?.GetType(name) ?? Type.GetType(name);
            if (type == null)
                throw new InvalidOperationException("class not found: " + name);
            object value = Activator.CreateInstance(type, true);
            var fields = (SFSObject)obj.GetSFSObject("$F");
            foreach (FieldInfo field in type.GetFields(Fields))
            {
                if (fields.ContainsKey(field.Name))
                    field.SetValue(value, FromSfs(fields.Get(field.Name), field.FieldType));
            }
            return value;
        }

        private static void Put(SFSObject obj, string key, object value)
        {
            switch (value)
            {
                case null: obj.PutNull(key); break;
                case bool b: obj.PutBool(key, b); break;
                case int i: obj.PutInt(key, i); break;
                case long l: obj.PutLong(key, l); break;
                case float f: obj.PutFloat(key, f); break;
                case double d: obj.PutDouble(key, d); break;
                case string s: obj.PutUtfString(key, s); break;
                case SFSObject o: obj.PutSFSObject(key, o); break;
                case SFSArray a: obj.PutSFSArray(key, a); break;
            }
        }

        private object ToSfs(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive)
                return value;
            if (value is IEnumerable items)
            {
                var array = new SFSArray();
                foreach (object item in items)
                    array.Add(ToSfs(item));
                return array;
            }
            return Cs2Sfs(value);
        }

        private object FromSfs(object value, Type type)
        {
            if (value == null)
                return null;
            if (value is SFSObject obj)
                return Sfs2Cs(obj);
            if (value is SFSArray array)
            {
                Type element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in array)
                    list.Add(FromSfs(item, element));
                if (type.IsArray)
                {
                    Array typed = Array.CreateInstance(element, list.Count);
                    list.CopyTo(typed, 0);
                    return typed;
                }
                return list;
            }
            return type == typeof(object) ? value : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
