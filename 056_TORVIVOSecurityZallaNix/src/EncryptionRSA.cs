/*
 * Builds a Base64 CMS (PKCS#7) EnvelopedData message for a single recipient certificate.
 * CmsEncrypt draws a random 24-byte 3DES key and an 8-byte IV. It encrypts that key with the
 * certificate's RSA public key using PKCS#1 v1.5, and encrypts the UTF-8 text with 3DES-CBC and
 * PKCS#7 padding. It then assembles the ASN.1 structures around both results. The recipient is
 * identified by the certificate's subject key identifier, which is read through the static
 * PubKeyCert field, so CmsEncrypt must store the certificate before CreateRecipientIdentifier
 * runs.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using ContentInfo = Org.BouncyCastle.Asn1.Cms.ContentInfo;

namespace TORVIVO.Security.ZallaNix
{
	/// <summary>
	/// RSA加密
	/// </summary>
	public static class EncryptionRSA
	{
		#region Fields

		/// <summary>
		/// Static state shared by every caller: CmsEncrypt writes it and CreateRecipientIdentifier
		/// reads it, instead of the certificate being passed as a parameter.
		/// </summary>
		private static string PubKeyCert = string.Empty;

		#endregion

		#region Methods

		public static string CmsEncrypt(string inputStr, string pubkeyCert)
		{
			// Every exception inside, including certificate parse errors and a missing subject key
			// identifier, is replaced by one generic exception that carries no inner exception.
			try
			{
				PubKeyCert = pubkeyCert;
				// 24 bytes gives three-key 3DES and 8 bytes matches the DES block size;
				// Get3DesEncrypt rejects any other lengths.
				byte[] keyBytes = GenerateRandomBytes(24);
				byte[] ivBytes = GenerateRandomBytes(8);

				byte[] encryptedKey = EncryptKeyWithRSA(keyBytes, pubkeyCert);
				byte[] encryptedData = EncryptDataWith3DES(inputStr, keyBytes, ivBytes);
				return EncodeCmsEnvelopedData(encryptedKey, ivBytes, encryptedData);
			}
			catch
			{
				throw new Exception("SM加密失败");
			}

		}
		private static byte[] GenerateRandomBytes(int length)
		{
			byte[] randomBytes = new byte[length];
			using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
			{
				provider.GetBytes(randomBytes);
			}
			return randomBytes;
		}

		private static byte[] EncryptKeyWithRSA(byte[] keyBytes, string pubkeyCert)
		{
			AsymmetricKeyParameter publicKey = GetPublickeyFromX509String(pubkeyCert);
			Pkcs1Encoding cipher = new Pkcs1Encoding(new RsaEngine());
			cipher.Init(true, publicKey);
			// PKCS#1 v1.5 output is as long as the modulus, e.g. 256 bytes for a 2048-bit key. The
			// 24-byte input fits any modulus of at least 35 bytes (24 plus 11 bytes of padding
			// overhead).
			byte[] encryptedKeySegment = cipher.ProcessBlock(keyBytes, 0, keyBytes.Length);
			return encryptedKeySegment;
		}

		private static byte[] EncryptDataWith3DES(string inputStr, byte[] keyBytes, byte[] ivBytes)
		{
			byte[] plainBytes = Encoding.UTF8.GetBytes(inputStr);
			return Get3DesEncrypt(plainBytes, keyBytes, ivBytes);
		}
		private static string EncodeCmsEnvelopedData(byte[] encryptedKey, byte[] ivBytes, byte[] encryptedData)
		{
			RecipientIdentifier rid = CreateRecipientIdentifier(encryptedKey, ivBytes);
			RecipientInfo ri = new RecipientInfo(new KeyTransRecipientInfo(rid, GetKeyEncAlg(), GetRsaCipherObject(encryptedKey)));
			// The IV is stored as the algorithm parameters so the recipient can rebuild the CBC
			// state.
			AlgorithmIdentifier algi = new AlgorithmIdentifier(new DerObjectIdentifier(PkcsObjectIdentifiers.DesEde3Cbc.Id), new DerOctetString(ivBytes));
			BerOctetString contentEncyrptedObject = new BerOctetString(encryptedData);

			EncryptedContentInfo eci = new EncryptedContentInfo(new DerObjectIdentifier(PkcsObjectIdentifiers.Data.Id), algi, contentEncyrptedObject);
			// No originator info and no unprotected attributes are set, and the recipient set
			// holds exactly one entry.
			EnvelopedData ed = new EnvelopedData(null, new DerSet(new Asn1EncodableVector(ri)), eci, (Asn1Set)null);
			ContentInfo ci = new ContentInfo(new DerObjectIdentifier(PkcsObjectIdentifiers.EnvelopedData.Id), ed);

            byte[] encoded = new CmsEnvelopedData(ci).GetEncoded();
			return Convert.ToBase64String(encoded);
		}
		private static RecipientIdentifier CreateRecipientIdentifier(byte[] encryptedKey, byte[] ivBytes)
		{
			TbsCertificateStructure tbs = GetTbsCertificateFromX509String(PubKeyCert);
			X509Extensions extensions = tbs.Extensions;
			if (extensions == null)
			{
				throw new Exception("未找到SubjectKeyIdentifier扩展");
			}
			X509Extension extension = extensions.GetExtension(new DerObjectIdentifier("2.5.29.14"));
			if (extension == null)
			{
				throw new Exception("未找到SubjectKeyIdentifier扩展");
			}
			Asn1OctetString octs = extension.Value;
			// The extension value is an OCTET STRING that contains the DER of the identifier, so
			// it is parsed a second time before the key id bytes can be read.
			Asn1Object obj = Asn1Object.FromByteArray(octs.GetOctets());
			SubjectKeyIdentifier keyIdentifier = SubjectKeyIdentifier.GetInstance(obj);
			DerOctetString skid = new DerOctetString(keyIdentifier.GetKeyIdentifier());
            var sc = new RecipientIdentifier(skid);
            return sc;
		}

		public static TbsCertificateStructure GetTbsCertificateFromX509String(string publicKeyCert)
		{
			// Each call parses the certificate again; GetPublickeyFromX509String does the same
			// work for the same string.
			publicKeyCert = StrToPubCert(publicKeyCert);
			byte[] publicKeyCertByte = Encoding.UTF8.GetBytes(publicKeyCert);
			X509CertificateParser parser = new X509CertificateParser();
			Org.BouncyCastle.X509.X509Certificate cert = parser.ReadCertificate(publicKeyCertByte);
			byte[] p10Data = cert.GetTbsCertificate();
			return TbsCertificateStructure.GetInstance(Asn1Object.FromByteArray(p10Data));
		}
		private static AlgorithmIdentifier GetKeyEncAlg()
		{
			AlgorithmIdentifier algo = new AlgorithmIdentifier(new DerObjectIdentifier(PkcsObjectIdentifiers.RsaEncryption.ToString()), DerNull.Instance);
			return algo;
		}


		public static Asn1OctetString GetRsaCipherObject(byte[] rsaEncryptedBytes)
		{
			Asn1OctetString cipherObject = new BerOctetString(rsaEncryptedBytes);
			return cipherObject;
		}
		/// <summary>
		/// 获取公钥证书串
		/// </summary>
		/// <param name="publicKeyCert"></param>
		/// <returns></returns>
		private static AsymmetricKeyParameter GetPublickeyFromX509String(string publicKeyCert)
		{
			publicKeyCert = StrToPubCert(publicKeyCert);
			byte[] publicKeyCertByte = Encoding.UTF8.GetBytes(publicKeyCert);
			X509CertificateParser parser = new X509CertificateParser();
			Org.BouncyCastle.X509.X509Certificate cert = parser.ReadCertificate(publicKeyCertByte);
			AsymmetricKeyParameter publicKey = cert.GetPublicKey();
			return publicKey;
		}
		/// <summary>
		/// 增加证书头和尾
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private static string StrToPubCert(string str)
		{
			// The input must be bare Base64; a string that already has PEM lines would end up with
			// two headers and two footers.
			string temp = "-----BEGIN CERTIFICATE-----\n";
			string temp1 = "\n-----END CERTIFICATE-----";
			return temp + str + temp1;
		}
		public static byte[] Get3DesEncrypt(byte[] srcData, byte[] key, byte[] iv)
		{
			if (key.Length != 24)
                throw new ArgumentException("3DES密钥必须是24字节长", "key");
			if (iv.Length != 8)
                throw new ArgumentException("3DES的初始化向量IV必须是8字节长", "iv");

            KeyParameter keyParam = ParameterUtilities.CreateKeyParameter("DESede", key);
            ParametersWithIV keyWithIv = new ParametersWithIV(keyParam, iv);

			IBufferedCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new DesEdeEngine()), new Pkcs7Padding());
			cipher.Init(true, keyWithIv);
			// For encryption this size is the padded length. For example, 5 input bytes give 8 and
			// 8 input bytes give 16, because PKCS#7 always adds at least one byte.
			byte[] encryptedData = new byte[cipher.GetOutputSize(srcData.Length)];
			int length = cipher.ProcessBytes(srcData, 0, srcData.Length, encryptedData, 0);
			// DoFinal writes the padded last block after the bytes ProcessBytes produced, so the
			// array is filled completely.
			cipher.DoFinal(encryptedData, length);
			return encryptedData;
		}
		#endregion


	}
}
