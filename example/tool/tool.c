#include <stdio.h>

int main(int argc, char **argv)
{
	printf("tool: %d argument(s)\n", argc - 1);
	return 0;
}
