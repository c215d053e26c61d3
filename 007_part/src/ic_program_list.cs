public class ic_program_list {
    private ic_z z;
    public global::System.Collections.ArrayList a = new global::System.Collections.ArrayList();

    public ic_program_list(ic_z i_z) {
        z = i_z;

        /// adiciona o primeiro
        add_last();
    }
    
    public void del_last() {
		if (0 < this.a.Count) {
			// fecha
			this.z.program_o.read1_o.close();
			this.z.program_o.read2_o.close();
			this.z.program_o.write1_o.close();
			this.z.program_o.write2_o.close();
			if (this.z.program_o.serialport1_o != null) {
				this.z.program_o.serialport1_o.close();
				this.z.program_o.serialport1_o = null;
			};

			if (this.z.program_o.serialport2_o != null) {
				this.z.program_o.serialport2_o.close();
				this.z.program_o.serialport2_o = null;
			}

			// tira um programa da lista
			this.a.RemoveAt(this.a.Count - 1);
		};

		// define o último da lista como o programa atual
        this.z.program_o = 0 >= this.a.Count ? null : (global::ic_program)this.a[this.a.Count - 1];
	}

	public void add_last()
	{
		this.z.program_o = new global::ic_program(
				this.z, 
				0 >= this.a.Count ? null : (global::ic_program)this.a[this.a.Count - 1]
                );

		// adiciona um programa na lista
		this.a.Add(this.z.program_o);
    }
}
