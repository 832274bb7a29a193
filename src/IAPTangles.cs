// The IAP obfuscator's output for the receipt validator. The store keys it would hold (Google Play
// public key, Apple root certificate, Unity Channel public key) are not in the project, so each
// Data() returns an empty array; no key is made up for them.

public static class GooglePlayTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}

public static class AppleTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}

public static class UnityChannelTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}
