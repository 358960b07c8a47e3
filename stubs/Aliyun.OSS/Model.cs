// Stand-in for the request and result types of the Aliyun OSS SDK
// (Aliyun.OpenServices.OpenStorageService, not served here) that the suite uses.
using System;
using System.Collections.Generic;
using System.IO;

namespace Aliyun.OpenServices.OpenStorageService
{
    /// <summary>An object read from storage; the caller disposes Content.</summary>
    public class OssObject
    {
        internal OssObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            BucketName = bucketName;
            Key = key;
            Content = content;
            Metadata = metadata;
        }

        public string BucketName { get; private set; }

        public string Key { get; private set; }

        public Stream Content { get; private set; }

        public ObjectMetadata Metadata { get; private set; }
    }

    public class ObjectMetadata
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public long ContentLength { get; set; }

        public DateTime LastModified { get; internal set; }

        /// <summary>Hex MD5 of the object's content.</summary>
        public string ETag { get; internal set; }

        public void AddHeader(string key, string value)
        {
            headers[key] = value;
        }

        internal IDictionary<string, string> Headers
        {
            get { return headers; }
        }
    }

    public class GetObjectRequest
    {
        public GetObjectRequest(string bucketName, string key)
        {
            BucketName = bucketName;
            Key = key;
        }

        public string BucketName { get; private set; }

        public string Key { get; private set; }

        /// <summary>First and last byte (inclusive) to read, or null for the whole object.</summary>
        internal long[] Range { get; private set; }

        /// <summary>Reads bytes start..end inclusive; an end of -1 reads to the end of the object.</summary>
        public void SetRange(long start, long end)
        {
            Range = new[] { start, end };
        }
    }

    public class ListObjectsRequest
    {
        public ListObjectsRequest(string bucketName)
        {
            BucketName = bucketName;
        }

        public string BucketName { get; private set; }

        public string Prefix { get; set; }

        /// <summary>Keys holding it after the prefix are grouped into CommonPrefixes.</summary>
        public string Delimiter { get; set; }

        /// <summary>Only keys after this one (ordinal order) are listed.</summary>
        public string Marker { get; set; }

        /// <summary>At most this many entries per listing (default 100, at most 1000).</summary>
        public int? MaxKeys { get; set; }
    }

    public class OssObjectSummary
    {
        internal OssObjectSummary(string bucketName, string key, long size, DateTime lastModified)
        {
            BucketName = bucketName;
            Key = key;
            Size = size;
            LastModified = lastModified;
        }

        public string BucketName { get; private set; }

        public string Key { get; private set; }

        public long Size { get; private set; }

        public DateTime LastModified { get; private set; }
    }

    public class ObjectListing
    {
        internal ObjectListing(string bucketName)
        {
            BucketName = bucketName;
            ObjectSummaries = new List<OssObjectSummary>();
            CommonPrefixes = new List<string>();
        }

        public string BucketName { get; private set; }

        public IList<OssObjectSummary> ObjectSummaries { get; private set; }

        public IList<string> CommonPrefixes { get; private set; }

        public bool IsTruncated { get; internal set; }

        public string NextMarker { get; internal set; }
    }

    public class PutObjectResult
    {
        internal PutObjectResult(string eTag)
        {
            ETag = eTag;
        }

        public string ETag { get; private set; }
    }
}
