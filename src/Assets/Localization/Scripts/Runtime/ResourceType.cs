/*
 * Names the three kinds of localized resource: text, texture and audio.
 */
namespace Cyvatix.Localization {
    public enum ResourceType {
        TEXT,
        TEXTURE,
        AUDIO
    }
}
