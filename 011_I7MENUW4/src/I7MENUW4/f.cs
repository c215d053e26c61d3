	internal delegate void close_v(int commit_ii);
