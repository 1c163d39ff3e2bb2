// Stand-in for PCLCrypto: the one hash the app asks for, handed on to System.Security.Cryptography.
using System;

namespace PCLCrypto
{
    public enum HashAlgorithm
    {
        Sha256,
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public interface IHashAlgorithmProviderFactory
    {
        IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm);
    }

    public static class WinRTCrypto
    {
        public static IHashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new Factory();

        private class Factory : IHashAlgorithmProviderFactory
        {
            public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
            {
                if (algorithm != HashAlgorithm.Sha256)
                    throw new NotSupportedException(algorithm.ToString());
                return new Sha256();
            }
        }

        private class Sha256 : IHashAlgorithmProvider
        {
            public byte[] HashData(byte[] data) { return System.Security.Cryptography.SHA256.HashData(data); }
        }
    }
}
