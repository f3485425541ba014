/*
 * Internal JSON support types: parse-position conditions, exporter and importer delegates in
 * untyped and generic forms, cached member metadata, and a wrapper factory.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal delegate void ExporterFunc (object obj, JsonWriter writer);

   public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    /// <summary>
    /// The untyped forms take and return object, so callers cast on both sides.
    /// </summary>
    internal delegate object ImporterFunc (object input);

    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }

    public delegate IJsonWrapper WrapperFactory ();

}
