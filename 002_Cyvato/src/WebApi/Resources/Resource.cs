/*
 * Empty marker class that serves as the resource type for IStringLocalizer lookups.
 */
namespace WebApi.Resources
{
    public class Resource
    {
    }
}
