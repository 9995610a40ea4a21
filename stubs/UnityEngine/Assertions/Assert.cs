// Stand-in for UnityEngine.Assertions.Assert: checks that throw AssertionException when they fail.
namespace UnityEngine.Assertions
{
    /// <summary>
    /// Unlike Unity, whose Assert methods are conditional on UNITY_ASSERTIONS and so drop out of
    /// release builds, these checks always run.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition) throw new AssertionException("Value was False", message);
        }

        public static void IsFalse(bool condition)
        {
            IsFalse(condition, null);
        }

        public static void IsFalse(bool condition, string message)
        {
            if (condition) throw new AssertionException("Value was True", message);
        }

        public static void IsNotNull(object value)
        {
            IsNotNull(value, null);
        }

        public static void IsNotNull(object value, string message)
        {
            if (value == null || (value is Object && (Object)value == null))
            {
                throw new AssertionException("Value was Null", message);
            }
        }

        public static void IsNull(object value)
        {
            IsNull(value, null);
        }

        public static void IsNull(object value, string message)
        {
            if (!(value == null || (value is Object && (Object)value == null)))
            {
                throw new AssertionException("Value was not Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual)
        {
            if (!Equals(expected, actual))
            {
                throw new AssertionException("Values are not equal.", "Expected: " + expected + " == " + actual);
            }
        }
    }
}
