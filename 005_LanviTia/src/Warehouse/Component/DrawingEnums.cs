/*
 * Rendering option sets: anti-aliasing mode, interpolation quality, paper orientation including
 * reversed forms, how an image is sized into an area, and text trimming.
 */
namespace Warehouse.Component {
    public enum AntiAliasing {
        Default,
        None,
        Gray,
        SubPixel
    }

    public enum Interpolation {
        Nearest,
        Tiles,
        Bilinear,
        Hyper
    }

    public enum PaperOrientation {
        Portrait,
        Landscape,
        ReversePortrait,
        ReverseLandscape
    }

    public enum SizeMode {
        Stretch,
        Fit,
        Fill,
        Crop
    }

    public enum TextTrimming {
        None,
        Character,
        Word,
        EllipsisCharacter,
        EllipsisWord,
        EllipsisPath
    }
}
