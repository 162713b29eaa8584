/*
 * Declares an empty generic class with no fields or methods.
 */
using UnityEngine;

namespace ThirdParty.ExtraTools
{
    public class DynamicArray<T>
    {
    }
}
