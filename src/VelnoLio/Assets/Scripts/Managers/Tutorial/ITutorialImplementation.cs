public interface ITutorialImplementation {
}
