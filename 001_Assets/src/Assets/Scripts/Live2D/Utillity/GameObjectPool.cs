/*
 * Keeps a stack of objects made by a factory delegate. It fills count objects at construction and
 * another count whenever pop finds the stack empty, and push returns objects for reuse.
 */
using System.Collections.Generic;

public class GameObjectPool<T> where T : class {
	public delegate T Func();
	
	private 	short				count;
	private	GameObjectPool<T>.Func	create_fn;
	
	private 	Stack<T>				objects;
	
	public GameObjectPool(short count, GameObjectPool<T>.Func fn) {
		this.count = count;
		this.create_fn = fn;
		
		objects = new Stack<T>(this.count);

		allocate();
	}

	private void allocate() {
		for (int i = 0; i < this.count; i++) {
			this.objects.Push(this.create_fn());
		}
	}
	
	public T pop() {
		if (this.objects.Count <= 0) {
			allocate();
		}
		
		return this.objects.Pop();
	}
	public void push(T obj) {
		this.objects.Push(obj);
	}
}
