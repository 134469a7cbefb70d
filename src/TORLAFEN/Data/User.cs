/*
 * Named user entity serialized by tag, holding password data, user type, expiry, active flag,
 * category, country and state, Tag50 and the last password reset date. ExpirationDate starts at
 * DateTime.MinValue.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class User : NamedEntity
    {
        [Tag(3)]
        public string Password;

        [Tag(4)]
        public UserType Type;

        [Tag(6)]
        public DateTime ExpirationDate = DateTime.MinValue;

        [Tag(7)]
        public bool Active;

        [Tag(8)]
        public int CategoryID;

        [Tag(9)]
        public string CountryCode;

        [Tag(10)]
        public string State;

        [Tag(11)]
        public DateTime LastPwdResetDate;

        [Tag(12)]
        public string PasswordSHA;

        [Tag(13)]
        public string Tag50;

        /// <summary>
        /// These contact fields carry no Tag, unlike the fields above.
        /// </summary>
        public string Contact;
        public string EMail;
        public string City;
        public string Phone;
    }
}
