<workspace name="hello">
	<project name="hello">
		<file>hello/main.c</file>
		<file>hello/greet.c</file>
	</project>
	<project name="tool">
		<file>tool/tool.c</file>
	</project>
	<configuration name="Debug" generator="make" output="build/Debug" flags="-g -O0">
		<project name="hello"/>
		<project name="tool"/>
	</configuration>
	<configuration name="Release" generator="make" output="build/Release" flags="-O2">
		<project name="hello"/>
	</configuration>
</workspace>
