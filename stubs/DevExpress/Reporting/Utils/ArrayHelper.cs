// Stand-in for DevExpress: DevExpress.Utils.ArrayHelper, array helpers.
using System;

namespace DevExpress.Utils
{
    public static class ArrayHelper
    {
        public static TOutput[] ConvertAll<TInput, TOutput>(TInput[] array, Converter<TInput, TOutput> converter)
        {
            return Array.ConvertAll(array, converter);
        }
    }
}
