using System;
using System.Security.Cryptography;

namespace Encryption
{
    //provides interface to encryption methods.
    interface ICryptoTransformProvider
    {
        //gets an object with which to perform encryptions or decryptions.
        ICryptoTransform GetCryptoTransform(Boolean encrypt);
    }
}
