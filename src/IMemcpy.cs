// A class that copies its values from another of its kind (memcpy of the C struct).
public interface IMemcpy<T>
{
	void Memcpy(T src);
}
