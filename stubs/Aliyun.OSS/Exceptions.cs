// Stand-in for the Aliyun OSS SDK's service errors (Aliyun.OpenServices.OpenStorageService,
// not served here): an error the storage reports, with the OSS error code (NoSuchBucket,
// NoSuchKey, InvalidArgument, ...).
using System;

namespace Aliyun.OpenServices.OpenStorageService
{
    public class ServiceException : Exception
    {
        public ServiceException(string errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; private set; }
    }

    public class OssException : ServiceException
    {
        public OssException(string errorCode, string message)
            : base(errorCode, message)
        {
        }

        /// <summary>The OSS error code (the same value as ErrorCode).</summary>
        public string Code
        {
            get { return ErrorCode; }
        }
    }
}
