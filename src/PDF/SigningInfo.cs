/*
 * Plain settings holder for a signing operation: each property reads or writes one field that
 * starts at a default. Only TimestampServerUrl validates its input, and FieldNames exposes its
 * underlying list directly.
 */
using System;
using System.Collections.Generic;

namespace PDF
{
    public class SigningInfo
    {
        /// <summary>
        /// Defaults: detached PKCS#7, SHA256 digest, RSA, no MDP permissions, no field lock, no time
        /// stamp server and no revocation info.
        /// </summary>
        private SignatureType mType = SignatureType.Adbe_pkcs7_detached;
        private DigestAlgorithm mDigestAlgorithm = DigestAlgorithm.SHA256;
        private EncryptAlgorithm mEncryptAlgorithm = EncryptAlgorithm.RSA;
        private MDPAccessPermissions mMDPAccessPermissions = MDPAccessPermissions.DocumentAccessNone;
        private FieldsLockAction mFieldsLockAction = FieldsLockAction.NoFieldLock;
        /// <summary>
        /// FieldNames hands out this list itself, so callers edit the names in place; without a
        /// setter the list is never replaced.
        /// </summary>
        private List<String> mFieldNames = new List<string>();
        private Uri mTimestampServerUrl = null;
        private bool mAddRevocationInfo = false;

        public SignatureType Type
        {
            get { return mType; }
            set { mType = value; }
        }

        public DigestAlgorithm DigestAlgorithm
        {
            get { return mDigestAlgorithm; }
            set { mDigestAlgorithm = value; }
        }

        public EncryptAlgorithm EncryptAlgorithm
        {
            get { return mEncryptAlgorithm; }
            set { mEncryptAlgorithm = value; }
        }

        public MDPAccessPermissions MDPAccessPermissions
        {
            get { return mMDPAccessPermissions; }
            set { mMDPAccessPermissions = value; }
        }

        public Uri TimestampServerUrl
        {
            get { return mTimestampServerUrl; }
            set
            {
                // Null clears the server. Any scheme other than http or https, such as ftp, is
                // passed to ThrowIfError as Unsupported before the assignment, so if that call
                // throws, the old value stays. Reading Scheme on a relative Uri throws
                // InvalidOperationException.
                if (value != null &&
                    (value.Scheme != Uri.UriSchemeHttp &&
                     value.Scheme != Uri.UriSchemeHttps))
                {
                    Error.ThrowIfError((int)PDF.ErrorCode.Unsupported);
                }
                mTimestampServerUrl = value;
            }
        }

        public FieldsLockAction LockAction
        {
            get { return mFieldsLockAction; }
            set { mFieldsLockAction = value; }
        }

        public bool AddRevocationInfo
        {
            get { return mAddRevocationInfo; }
            set { mAddRevocationInfo = value; }
        }

        /// <summary>
        /// Returned as a mutable collection, so adding or removing names changes this object
        /// directly.
        /// </summary>
        public ICollection<String> FieldNames
        {
            get { return mFieldNames; }
        }


    }
}
