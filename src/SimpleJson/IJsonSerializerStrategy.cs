using System;

#pragma warning disable 1591

namespace SimpleJson
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        /// <summary>
        /// SerializeNonPrimitiveObject
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="output">output</param>
        /// <returns></returns>
        bool TrySerializeNonPrimitiveObject(object input, out object output);

        /// <summary>
        /// DeserializeObject
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="type">type</param>
        /// <returns></returns>
        object DeserializeObject(object value, Type type);
    }
}
