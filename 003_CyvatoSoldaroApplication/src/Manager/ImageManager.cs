/*
 * Stores uploaded images and generated PDF reports on disk and deletes them again. Files go under
 * the folder read from the Paths:PhysicalSoldaroPath setting, in one subfolder per ImageType name.
 * Saved files get random names, and the methods return a relative path of the form
 * "Subfolder/name.ext", which RemoveFile expects back as input.
 */
using Cyvato.Soldaro.Application.IManager;
using Cyvato.Soldaro.Core.Dtos.Helper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace Cyvato.Soldaro.Application.Manager
{
    public class ImageManager : IImageManager
    {
        private readonly IConfiguration _config;
        private readonly IStringLocalizer<ImageManager> _localizer;
        public ImageManager(IConfiguration config, IStringLocalizer<ImageManager> localizer)
        {
            _config = config;
            _localizer = localizer;
        }
        public string CreateImage(IFormFile file, ImageType imageType)
        {
            if (file == null)
                return string.Empty;
            var extension = Path.GetExtension(file.FileName);
            // A GUID in N format (32 hex digits, no hyphens) gives each file a unique name. Only
            // the extension of the uploaded name is kept.
            var fileName = $"{Guid.NewGuid():N}{extension}";
            var uploadFolder = imageType.ToString();
            var fileFolder = _config.GetSection("Paths:PhysicalSoldaroPath").Value;

            var fileURL = Path.Combine(fileFolder, uploadFolder, fileName);

            // The directory is resolved against the current working directory, which is also where
            // the relative fileURL passed to FileStream is resolved.
            var uploadPath = Path.Combine(Directory.GetCurrentDirectory(), fileFolder, uploadFolder);
            if (!Directory.Exists(uploadPath))
                Directory.CreateDirectory(uploadPath);

            using (var stream = new FileStream(fileURL, FileMode.Create))
            {
                file.CopyTo(stream);
                return uploadFolder + "/" + fileName;
            }
        }
        public List<string> CreateImages(List<IFormFile> files, ImageType imageType)
        {
            if (files == null || !files.Any())
                return new List<string>();

            var fileUrls = new List<string>();

            foreach (var file in files)
            {
                // Null entries return an empty string and are skipped, so the returned list can be
                // shorter than the input.
                var fileUrl = CreateImage(file, imageType);
                if (!string.IsNullOrEmpty(fileUrl))
                    fileUrls.Add(fileUrl);
            }

            return fileUrls;
        }
        public string SaveReport(byte[] reportBytes, ImageType reportType, string? reportName = null)
        {
            if (reportBytes == null || reportBytes.Length == 0)
                return string.Empty;

            // Reports always get a random name with a .pdf extension.
            var fileName = $"{Guid.NewGuid():N}.pdf";
            var uploadFolder = reportType.ToString();
            var fileFolder = _config.GetSection("Paths:PhysicalSoldaroPath").Value;

            var filePath = Path.Combine(fileFolder, uploadFolder, fileName);

            var uploadPath = Path.Combine(Directory.GetCurrentDirectory(), fileFolder, uploadFolder);
            if (!Directory.Exists(uploadPath))
                Directory.CreateDirectory(uploadPath);

            File.WriteAllBytes(filePath, reportBytes);

            return uploadFolder + "/" + fileName;
        }
        public void RemoveFile(string imageUrl)
        {
            // Any exception from reading the setting, combining paths or deleting is caught and
            // ignored. A missing file is simply skipped, so the caller gets no signal either way.
            try
            {
                var fileFolder = _config.GetSection("Paths:PhysicalSoldaroPath").Value;
                var filePath = Path.Combine(Directory.GetCurrentDirectory(), fileFolder, imageUrl);

                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch (Exception)
            {
            }
        }
    }
}
