/*
 * Declares storage of uploaded images, singly or as a list, and of report bytes under an optional
 * name; each returns stored names as strings, and files can be removed by name.
 */
using Cyvato.Soldaro.Core.Dtos.Helper;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Application.IManager
{
    public interface IImageManager
    {
        string CreateImage(IFormFile file, ImageType imageType);

        List<string> CreateImages(List<IFormFile> files, ImageType imageType);
        string SaveReport(byte[] reportBytes, ImageType reportType, string reportName = null);
        void RemoveFile(string fileName);
    }
}
