// Stand-in for the Firebase Unity SDK's Firebase.FirebaseException: the error a failed Firebase task carries.
using System;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message)
        {
        }
    }
}
