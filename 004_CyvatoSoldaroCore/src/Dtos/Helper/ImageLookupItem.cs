namespace Cyvato.Soldaro.Core.Dtos.Helper
{
    /// <summary>
    /// A drop-down row with a picture: id, name, image path and whether it is selected.
    /// </summary>
    public class ImageLookupItem<TId, TName, TImage, TSelected>
    {
        public ImageLookupItem(TId id, TName name, TImage image, TSelected isSelected)
        {
            Id = id;
            Name = name;
            Image = image;
            IsSelected = isSelected;
        }

        public TId Id { get; }
        public TName Name { get; }
        public TImage Image { get; }
        public TSelected IsSelected { get; }
    }
}
