/*
 * Encrypts and decrypts byte arrays with a password, using Rijndael in CBC mode with 128-bit
 * blocks and keys derived by PBKDF2-SHA256, and turns strings into hex SHA-256 or SHA-512 digests.
 * EncryptOnce and DecryptOnce share DeriveKeys and CreateCipher, so both must keep the same
 * constants and derivation order.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZenraTra.Encryption
{
  public static class RijndaelStream
  {
    /// <summary>
    /// Salt, IV and MAC add 64 bytes around the cipher text; changing any size or cIterations makes
    /// earlier output undecryptable.
    /// </summary>
    const int cSaltBytes = 16;
    const int cIVBytes = 16;
    const int cKeyBytes = 32;
    const int cMacBytes = 32;
    const int cIterations = 20000;

    // Derives the cipher key, the IV and a check key from the password and salt.
    static void DeriveKeys( string sPassword, byte[] salt, out byte[] key, out byte[] iv, out byte[] macKey )
    {
      using ( Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes( sPassword, salt, cIterations, HashAlgorithmName.SHA256 ) )
      {
        // The three calls read consecutive output of one PBKDF2 stream, so the order key, IV, MAC
        // key must match on both sides.
        key = kdf.GetBytes( cKeyBytes );
        iv = kdf.GetBytes( cIVBytes );
        macKey = kdf.GetBytes( cMacBytes );
      }
    }

    static Rijndael CreateCipher( byte[] key, byte[] iv )
    {
      Rijndael rij = Rijndael.Create();
      rij.BlockSize = 128;
      rij.Mode = CipherMode.CBC;
      rij.Padding = PaddingMode.PKCS7;
      rij.Key = key;
      rij.IV = iv;
      return rij;
    }

    // Output is salt, IV, cipher text, then an HMAC-SHA256 of all before it, so a wrong password
    // or damaged data is refused by DecryptOnce instead of giving back garbage.
    public static byte[] EncryptOnce( byte[] raw, string sPassword )
    {
      // A fresh random salt per call makes each output differ even for the same input and
      // password.
      byte[] salt = new byte[ cSaltBytes ];
      using ( RandomNumberGenerator rng = RandomNumberGenerator.Create() )
        rng.GetBytes( salt );
      byte[] key, iv, macKey;
      DeriveKeys( sPassword, salt, out key, out iv, out macKey );

      using ( MemoryStream ms = new MemoryStream() )
      {
        ms.Write( salt, 0, salt.Length );
        ms.Write( iv, 0, iv.Length );
        using ( Rijndael rij = CreateCipher( key, iv ) )
        using ( ICryptoTransform enc = rij.CreateEncryptor() )
        {
          byte[] cipher = enc.TransformFinalBlock( raw, 0, raw.Length );
          ms.Write( cipher, 0, cipher.Length );
        }
        using ( HMACSHA256 hmac = new HMACSHA256( macKey ) )
        {
          // GetBuffer can be longer than what was written, so the length limits the hash to salt,
          // IV and cipher text.
          byte[] mac = hmac.ComputeHash( ms.GetBuffer(), 0, (int) ms.Length );
          ms.Write( mac, 0, mac.Length );
        }
        return ms.ToArray();
      }
    }

    public static byte[] DecryptOnce( byte[] data, string sPassword )
    {
      // Example: 96 bytes leave 96 - 64 = 32 bytes of cipher text; 64 or fewer leave nothing and
      // are refused.
      int iCipherLength = data.Length - cSaltBytes - cIVBytes - cMacBytes;
      if ( iCipherLength <= 0 )
        throw new CryptographicException( "RijndaelStream: data too short to be encrypted." );

      byte[] salt = new byte[ cSaltBytes ];
      byte[] iv = new byte[ cIVBytes ];
      Buffer.BlockCopy( data, 0, salt, 0, cSaltBytes );
      Buffer.BlockCopy( data, cSaltBytes, iv, 0, cIVBytes );
      byte[] key, ivDerived, macKey;
      DeriveKeys( sPassword, salt, out key, out ivDerived, out macKey );

      int iMacOffset = data.Length - cMacBytes;
      using ( HMACSHA256 hmac = new HMACSHA256( macKey ) )
      {
        byte[] mac = hmac.ComputeHash( data, 0, iMacOffset );
        // All 32 bytes are compared and the differences ORed, so the time taken does not depend on
        // where a mismatch lies.
        int iDiff = 0;
        for ( int i = 0; i < cMacBytes; i++ )
          iDiff |= mac[ i ] ^ data[ iMacOffset + i ];
        if ( iDiff != 0 )
          throw new CryptographicException( "RijndaelStream: wrong password or damaged data." );
      }

      // The IV read from the data is used, which equals the derived one when EncryptOnce produced
      // the data with this password.
      using ( Rijndael rij = CreateCipher( key, iv ) )
      using ( ICryptoTransform dec = rij.CreateDecryptor() )
      {
        return dec.TransformFinalBlock( data, cSaltBytes + cIVBytes, iCipherLength );
      }
    }
  }

  public static class ShaHash
  {
    public enum EncodeStyle { Hex }

    static string ToHex( byte[] hash )
    {
      // Each byte becomes two lowercase hex digits, giving 64 characters for SHA-256 and 128 for
      // SHA-512.
      StringBuilder sb = new StringBuilder( hash.Length * 2 );
      foreach ( byte b in hash )
        sb.Append( b.ToString( "x2" ) );
      return sb.ToString();
    }

    // SHA-256 of the UTF-8 bytes of the string.
    public static string SHA2HashEncodeString( string sText, EncodeStyle style )
    {
      using ( SHA256 sha = SHA256.Create() )
        return ToHex( sha.ComputeHash( Encoding.UTF8.GetBytes( sText ) ) );
    }

    // SHA-512 of the UTF-8 bytes of the string.
    public static string SHA512HashStringToHex( string sText )
    {
      using ( SHA512 sha = SHA512.Create() )
        return ToHex( sha.ComputeHash( Encoding.UTF8.GetBytes( sText ) ) );
    }
  }
}
