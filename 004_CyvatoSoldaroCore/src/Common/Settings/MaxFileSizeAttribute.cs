/*
 * Validation attribute that rejects an uploaded IFormFile whose length in bytes exceeds a limit
 * set in the constructor.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Http;

namespace Cyvato.Soldaro.Core.Common.Settings
{
    public class MaxFileSizeAttribute : ValidationAttribute
    {
        private readonly int _maxFileSizeInByte;

        public MaxFileSizeAttribute(int maxFileSizeInByte)
        {
            _maxFileSizeInByte = maxFileSizeInByte;
        }

        /// <summary>
        /// Any value that isn't an IFormFile, including null, passes. The test is strictly
        /// greater-than: with a limit of 1000, a 1000-byte file passes and a 1001-byte file fails.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var file = value as IFormFile;
            if (file != null)
            {
                if (file.Length > _maxFileSizeInByte)
                {
                    return new ValidationResult("Maximum size allowed is 3 MB");
                }
            }

            return ValidationResult.Success;
        }
    }
}
