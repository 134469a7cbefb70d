/*
 * Derives a temporary-folder path for a finished download from the WebClient's response headers.
 * The file name comes from the Content-Disposition filename when it is present and acceptable,
 * otherwise from the Content-Type name parameter. With neither, the result is None.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using BRIRETO.CommLib;

namespace TORLAFEN.API.UI
{
    public class GetWebClientUpdateFilePath : IGetWebClientUpdateFilePath
    {
        public Maybe<string> Get(WebClient webClient)
        {
            return GetFilename(webClient).Map(fileName => Path.Combine(Path.GetTempPath(), fileName));
        }

        private Maybe<string> GetFilename(WebClient webClient)
        {
            if (webClient.ResponseHeaders["content-disposition"] != null)
            {
                var contentDisposition =
                    new ContentDisposition(webClient.ResponseHeaders["content-disposition"]);

                if (!String.IsNullOrEmpty(contentDisposition.FileName) && IsPlainFileName(contentDisposition.FileName))
                {
                    return contentDisposition.FileName.ToMaybe();
                }
            }

            if (webClient.ResponseHeaders["content-type"] != null)
            {
                var contentType = new ContentType(webClient.ResponseHeaders["content-type"]);

                if (!String.IsNullOrEmpty(contentType.Name) && IsPlainFileName(contentType.Name))
                {
                    return contentType.Name.ToMaybe();
                }
            }
            return Maybe<string>.None;
        }

        private static bool IsPlainFileName(string fileName)
        {
            // Rejects names that are empty after trimming spaces and trailing dots, that contain
            // characters the platform forbids in file names such as directory separators, or that
            // equal . or ..
            var trimmed = fileName.Trim().TrimEnd('.');
            return trimmed.Length > 0
                && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && fileName != "."
                && fileName != "..";
        }
    }
}
