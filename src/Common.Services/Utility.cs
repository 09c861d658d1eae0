using System.Text;
using System.Security.Cryptography;
using System;

namespace Common.Services
{
    public static class Utility
    {
        /// <summary>
        /// Parse the message and return string array
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string[] ParseMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                // Null or empty input returns null, not an empty array, so callers must check for
                // null.
                return null;
            }

            // Empty fields are kept: "a,,b" gives three entries.
            return message.Split(',');
        }

        /// <summary>
        /// Get flot value
        /// </summary>
        /// <param name="inputData"></param>
        /// <returns></returns>
        public static float GetFloatValue(string inputData)
        {
            float value = 0;
            // On failure TryParse sets value to 0, so bad input cannot be told apart from "0".
            // Parsing uses the current culture.
            float.TryParse(inputData, out value);

            return value;
        }

        /// <summary>
        /// Get integer value
        /// </summary>
        /// <param name="inputData"></param>
        /// <returns></returns>
        public static int GetIntValue(string inputData)
        {
            int value = 0;
            // Failed or overflowing input yields 0.
            int.TryParse(inputData, out value);

            return value;
        }

        /// <summary>
        /// Get string value
        /// </summary>
        /// <param name="inputData"></param>
        /// <returns></returns>
        public static string GetStringValue(string inputData)
        {
            if (inputData == null)
            {
                return null;
            }

            return inputData.Trim();
        }


        /// <summary>
        /// Get DateTime based on the date string and time string
        /// </summary>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeValue(string date, string time)
        {
            // A null date or time becomes an empty string, leaving a leading or trailing space for
            // the parser.
            return GetDateTimeValue(date + " " + time);
        }

        /// <summary>
        /// Convert DateTime string to DateTime value
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime GetDateTimeValue(string dateTime)
        {
            try
            {
                return DateTime.Parse(dateTime);
            }
            catch
            {
                // Any parse failure, including null input, returns the current local time, so
                // callers cannot tell failure from a real value.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Get display name of the MeasurementMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string GetMeasurementModeDisplayName(MeasurementMode mode)
        {
            if (mode == MeasurementMode.DOmgl)
            {
                return "DO (mg/L)";
            }
            else if (mode == MeasurementMode.DOPercent)
            {
                return "DO (%)";
            }
            else
            {
                // Any other mode is shown by its enum member name.
                return mode.ToString();
            }
        }

        /// <summary>
        /// Get display name of the CalibrationMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string GetCalibrationModeDisplayName(CalibrationMode mode)
        {
            // Both DO calibration modes share one display name.
            if (mode == CalibrationMode.DOmgl || mode == CalibrationMode.DOPercent)
            {
                return "DO";
            }
            return mode.ToString();
        }

        /// <summary>
        /// Get measurement mode enum based on measurement mode string
        /// </summary>
        /// <param name="modeString"></param>
        /// <returns></returns>
        public static MeasurementMode GetMeasurementMode(string modeString)
        {
            // Enum.Parse is case-sensitive and throws on null or unknown names. It also accepts
            // numeric strings.
            return (MeasurementMode)Enum.Parse(typeof(MeasurementMode), modeString);
        }

        /// <summary>        
        /// Encrypt the given string.        
        /// </summary>        
        /// <param name="toEncrypt"> string to Encrypt.</param>        
        /// <param name="useHashing">use of hash algorithm?</param>        
        /// <returns>string encrypted</returns>        
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            // converting string to Bytes.            
            byte[] keyArray;
            // A null input throws here.
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            // get the or generate Key
            if (useHashing)
            {
                //Hashing the key.
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                // The MD5 hash is always 16 bytes, which is a valid TripleDES key length whatever
                // the length of SecurityKey.
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(GlobalData.SecurityKey));
                hashmd5.Clear();
            }
            else
            {
                // hash algorithm not to be used. simple Get Bytes from key.
                keyArray = Encoding.UTF8.GetBytes(GlobalData.SecurityKey);
            }

            // Algorithm providing 3DES.            
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            //Algorithm with ECB Mode and PKCS7 Padding.            
            tdes.Key = keyArray;
            // Mode, padding, key and the useHashing choice must match those in Decrypt, or earlier
            // ciphertext can no longer be read.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear();
            // Return Cipher Text encrypted.            
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>        
        /// Decrypt the given encrypted string.        
        /// </summary>        
        /// <param name="cipherString">Encrypted string to Decrypt.</param>        
        /// <param name="useHashing">use of hash algorithm?</param>        
        /// <returns>string decrypted</returns>        
        public static string Decrypt(string cipherString, bool useHashing)
        {
            // converting string to Bytes.            
            byte[] keyArray;
            // Input that is not valid Base64 throws FormatException before any decryption.
            byte[] toDecryptArray = Convert.FromBase64String(cipherString);

            // get the or generate Key
            if (useHashing)
            {
                //Hashing the key.
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(GlobalData.SecurityKey));
                hashmd5.Clear();
            }
            else
            {
                // hash algorithm not to be used. simple Get Bytes from key.
                keyArray = Encoding.UTF8.GetBytes(GlobalData.SecurityKey);
            }

            // Algorithm providing 3DES.            
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            //Algorithm with ECB Mode and PKCS7 Padding.            
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            // A wrong key or useHashing value usually fails the PKCS7 padding check and throws
            // CryptographicException.
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            tdes.Clear();
            //Return string Decrypted.            
            return Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Determines whether the specified meter model is can connect.
        /// </summary>
        /// <param name="meterModel">The meter model.</param>
        /// <returns><c>true</c> if the specified meter model is can connect; otherwise, <c>false</c>.</returns>
        public static bool CanConnect(string meterModel)
        {       
            return MeterModels.Is220Series(meterModel) || MeterModels.Is1500Series(meterModel) || MeterModels.Is2000Series(meterModel);
        }

        /// <summary>
        /// Determines whether [is valid password] [the specified password].
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns><c>true</c> if [is valid password] [the specified password]; otherwise, <c>false</c>.</returns>
        public static bool IsValidPassword(string password)
        {
            // Valid lengths are 5 to 10 characters inclusive.
            if (String.IsNullOrEmpty(password) || password.Length < 5 || password.Length > 10)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether [is valid user name] [the specified user name].
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns><c>true</c> if [is valid user name] [the specified user name]; otherwise, <c>false</c>.</returns>
        public static bool IsValidUserName(string userName)
        {
            // Valid lengths are 5 to 20 characters, with no leading or trailing space.
            if (String.IsNullOrEmpty(userName) || userName.Length < 5 || userName.Length > 20 || userName.StartsWith(" ") || userName.EndsWith(" "))
            {
                return false;
            }

            // Only ASCII letters and digits pass.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9]*$");

            return regex.IsMatch(userName);
        }

        /// <summary>
        /// Alphabets to integer.
        /// </summary>
        /// <param name="alphabet">The alphabet.</param>
        /// <returns></returns>
        public static int AlphaToI(string alphabet)

        {
            if (string.IsNullOrEmpty(alphabet))
            {
                return -1;
            }
            // Only uppercase A-Z is accepted; lowercase, digits or spaces return -1, the same as
            // empty input.
            System.Text.RegularExpressions.Regex regexObj = new System.Text.RegularExpressions.Regex(@"^[A-Z]+$");

            if (regexObj.IsMatch(alphabet))
            {
                int num = 0;
                for (int i = 0; i < alphabet.Length; i++)
                {
                    // 'A' is code 65, so subtracting 64 maps A..Z to 1..26, and the rightmost
                    // letter has weight 26^0. For example, "Z" = 26, "AA" = 1*26 + 1 = 27 and "AB"
                    // = 28. Seven or more letters can go past the int range.
                    int toInt = Convert.ToChar(alphabet[alphabet.Length - i - 1]) - 64;

                    num += (int)(toInt * Math.Pow(26, i));
                }
                return num;
            }
            return -1;
        }






    }
}
