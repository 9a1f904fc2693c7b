/*
 * Groups a struct of reflected member metadata with delegate types that create IJsonWrapper
 * instances or turn input into target values.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory ();

    internal struct PropertyMetadata
    {
        public System.Reflection.MemberInfo Info;
        public bool                         IsField;
        public System.Type                  Type;
    }

    internal delegate object               ImporterFunc (object input);
    public   delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
