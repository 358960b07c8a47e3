// Stand-in for Aliyun.OpenServices.OpenStorageService.OssClient (Aliyun OSS SDK, not served here):
// a small working replacement that reads and writes the objects in a local folder (see
// LocalObjectStore) instead of the OSS service. The endpoint, the credentials and the proxy
// settings are kept but not used, since no service is contacted.
using System;
using System.IO;
using System.Linq;

namespace Aliyun.OpenServices.OpenStorageService
{
    public class OssClient
    {
        private const int DefaultMaxKeys = 100;
        private const int MaxMaxKeys = 1000;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
            : this(new Uri(endpoint), accessKeyId, accessKeySecret, null, null)
        {
        }

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
            : this(new Uri(endpoint), accessKeyId, accessKeySecret, securityToken, null)
        {
        }

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret)
            : this(endpoint, accessKeyId, accessKeySecret, null, null)
        {
        }

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret, ClientConfiguration configuration)
            : this(endpoint, accessKeyId, accessKeySecret, null, configuration)
        {
        }

        public OssClient(Uri endpoint, string accessKeyId, string accessKeySecret, string securityToken, ClientConfiguration configuration)
        {
            if (endpoint == null)
                throw new ArgumentNullException("endpoint");
            Endpoint = endpoint;
            // The credentials are only stored; in this stub no request is signed or sent, while
            // the SDK's client signs each call to the OSS service.
            AccessKeyId = accessKeyId;
            AccessKeySecret = accessKeySecret;
            SecurityToken = securityToken;
            // Never read afterwards, so proxy and timeout settings have no effect here.
            Configuration = configuration ?? new ClientConfiguration();
        }

        public Uri Endpoint { get; private set; }

        private string AccessKeyId { get; set; }

        private string AccessKeySecret { get; set; }

        private string SecurityToken { get; set; }

        private ClientConfiguration Configuration { get; set; }

        public OssObject GetObject(string bucketName, string key)
        {
            return GetObject(new GetObjectRequest(bucketName, key));
        }

        /// <summary>The whole object, or the byte range the request sets.</summary>
        public OssObject GetObject(GetObjectRequest getObjectRequest)
        {
            if (getObjectRequest == null)
                throw new ArgumentNullException("getObjectRequest");
            // Reads the object from a local file through LocalObjectStore instead of downloading
            // it from the bucket.
            string file = LocalObjectStore.ExistingObjectFile(getObjectRequest.BucketName, getObjectRequest.Key);
            ObjectMetadata metadata = LocalObjectStore.ReadMetadata(file);
            var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (getObjectRequest.Range == null)
                return new OssObject(getObjectRequest.BucketName, getObjectRequest.Key, stream, metadata);

            using (stream)
            {
                long length = stream.Length;
                long start = getObjectRequest.Range[0];
                long end = getObjectRequest.Range[1] < 0 || getObjectRequest.Range[1] >= length ? length - 1 : getObjectRequest.Range[1];
                if (start < 0 || start >= length || start > end)
                {
                    // OSS ignores a range it cannot satisfy and returns the whole object.
                    start = 0;
                    end = length - 1;
                }
                var part = new byte[end - start + 1];
                stream.Position = start;
                int read = 0;
                while (read < part.Length)
                {
                    int n = stream.Read(part, read, part.Length - read);
                    if (n <= 0)
                        break;
                    read += n;
                }
                metadata.ContentLength = read;
                return new OssObject(getObjectRequest.BucketName, getObjectRequest.Key, new MemoryStream(part, 0, read, false), metadata);
            }
        }

        public ObjectMetadata GetObjectMetadata(string bucketName, string key)
        {
            return LocalObjectStore.ReadMetadata(LocalObjectStore.ExistingObjectFile(bucketName, key));
        }

        /// <summary>Stores the content under the key, replacing an object already there.</summary>
        public PutObjectResult ResumablePutObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            // The metadata argument is ignored here, while the SDK stores it with the object, and
            // the content is written in one pass, without the SDK's part upload and checkpoint.
            return new PutObjectResult(LocalObjectStore.Write(bucketName, key, content));
        }

        /// <summary>Deletes the object; deleting a key that does not exist succeeds, as on OSS.</summary>
        public void DeleteObject(string bucketName, string key)
        {
            string file = LocalObjectStore.ObjectFile(bucketName, key, true);
            if (File.Exists(file))
                File.Delete(file);
        }

        /// <summary>
        /// Keys after Marker that start with Prefix, in ordinal order; with a Delimiter, keys that
        /// hold it after the prefix are grouped into CommonPrefixes.
        /// </summary>
        public ObjectListing ListObjects(ListObjectsRequest listObjectsRequest)
        {
            if (listObjectsRequest == null)
                throw new ArgumentNullException("listObjectsRequest");
            string bucketName = listObjectsRequest.BucketName;
            string prefix = listObjectsRequest.Prefix ?? string.Empty;
            string delimiter = listObjectsRequest.Delimiter;
            string marker = listObjectsRequest.Marker ?? string.Empty;
            int maxKeys = listObjectsRequest.MaxKeys ?? DefaultMaxKeys;
            if (maxKeys < 0 || maxKeys > MaxMaxKeys)
                throw new OssException("InvalidArgument", "MaxKeys must be between 0 and " + MaxMaxKeys + ".");

            var listing = new ObjectListing(bucketName);
            string lastEntry = null;
            foreach (string key in LocalObjectStore.Keys(bucketName).OrderBy(k => k, StringComparer.Ordinal))
            {
                if (!key.StartsWith(prefix, StringComparison.Ordinal) || string.CompareOrdinal(key, marker) <= 0)
                    continue;
                string commonPrefix = null;
                if (!string.IsNullOrEmpty(delimiter))
                {
                    int at = key.IndexOf(delimiter, prefix.Length, StringComparison.Ordinal);
                    if (at >= 0)
                        commonPrefix = key.Substring(0, at + delimiter.Length);
                }
                if (commonPrefix != null && listing.CommonPrefixes.Contains(commonPrefix))
                    continue;
                if (listing.ObjectSummaries.Count + listing.CommonPrefixes.Count >= maxKeys)
                {
                    listing.IsTruncated = true;
                    listing.NextMarker = lastEntry;
                    break;
                }
                if (commonPrefix != null)
                {
                    listing.CommonPrefixes.Add(commonPrefix);
                    lastEntry = commonPrefix;
                }
                else
                {
                    var info = new FileInfo(LocalObjectStore.ObjectFile(bucketName, key, true));
                    listing.ObjectSummaries.Add(new OssObjectSummary(bucketName, key, info.Length, info.LastWriteTimeUtc));
                    lastEntry = key;
                }
            }
            return listing;
        }
    }
}
